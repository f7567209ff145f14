using MTCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix.Units;
using VelleNix;
namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Has responsibility for normalising datasets to allow comparison.
    /// </summary>
    public partial class GraphDatasetNormaliser
    {
        private MTGraph _parent;
        /// <summary>
        /// The cached units - helper for GainOffset calcs.
        /// </summary>
        private Dictionary<DatasetNormalisedView, Unit> _cachedUnits = new Dictionary<DatasetNormalisedView, Unit>();
        /// <summary>
        /// Instantiates a new normaliser for datasets.
        /// </summary>
        public GraphDatasetNormaliser(MTGraph parent)
        {
            _parent = parent;
        }


        /// <summary>
        /// Defnines gain and offset for normalising units.
        /// </summary>
        public partial class GainOffset
        {
            /// <summary>
            /// The maximum value of the gain - normalised to be a number between 0 and 1.
            /// </summary>
            private const double GAINMAX = 1.0;


            private double _Offset;
            /// <summary>
            /// The offset value.
            /// </summary>
            public double Offset
            {
                get { return _Offset; }
                private set { _Offset = value; }
            }

            private double _Gain;
            /// <summary>
            /// The gain value.
            /// </summary>
            public double Gain
            {
                get { return _Gain; }
                private set { _Gain = value; }
            }


            private double _Resolution;
            /// <summary>
            /// The resolution value.
            /// </summary>
            public double Resolution
            {
                get { return _Resolution; }
                private set { _Resolution = value; }
            }

            /// <summary>
            /// Calculates the normalisation coefficients for the parsed in range.
            /// </summary>
            /// <param name="range"></param>
            public void CalculateNormalisationCoeffs(MTCommon.Range range, double minResolution)
            {

                Resolution = minResolution;

                // A zero span would divide by zero. A gain of 1 keeps Denormalise defined and maps
                // the single value to 0.
                if (range.ValRange == 0.0)
                {
                    Gain = 1.0;
                    Offset = -range.Minimum;
                    return;
                }

                // For Minimum 10 and ValRange 20, Gain is 0.05 and Offset is -10, so 10 maps to 0
                // and 30 maps to 1.
                Gain = (1.0 / range.ValRange) * GAINMAX;
                Offset = -(range.Minimum) * GAINMAX;
            }

            /// <summary>
            /// Denormalise the passed value.
            /// </summary>
            /// <param name="inVal"></param>
            /// <returns></returns>
            public double Denormalise(double inVal)
            {
                // This is the inverse of Normalise: (0.5 / 0.05) - (-10) gives 20.
                return (inVal / Gain) - Offset;
            }

            /// <summary>
            /// Normalise the passed value.
            /// </summary>
            /// <param name="inVal"></param>
            /// <returns></returns>
            public double Normalise(double inVal)
            {
                return (inVal + _Offset) * _Gain;
            }
        }

        /// <summary>
        /// Event triggered when something causes the range to change.
        /// </summary>
        public event EventHandler<GraphRangeChangedEventArgs> Changed;

        /// <summary>
        /// Keyed by unit base, so all units in one family share a single scale.
        /// </summary>
        private Dictionary<UnitBase, GainOffset> gainOffsetDict = new Dictionary<UnitBase, GainOffset>();

        /// <summary>
        /// Returns the GainOffset object for the passed in unit key.
        /// </summary>
        /// <param name="unitKey"></param>
        /// <returns></returns>
        public GainOffset this[UnitBase unitKey]
        {
            get
            {
                return gainOffsetDict[unitKey];
            }

        }

        /// <summary>
        /// Indicates whether the normaliser already contains the unit.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsUnit(VelleNix.Units.Unit key)
        {
            return gainOffsetDict.ContainsKey(key.Base);
        }

        /// <summary>
        /// Trys to get the passed in unit.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="gainOffset"></param>
        /// <returns></returns>
        public bool TryGetUnit(Unit key, out GainOffset gainOffset)
        {
            return gainOffsetDict.TryGetValue(key.Base, out gainOffset);
        }


        public void GetGainOffset(DatasetNormalisedView provider)
        {

            // The entry and the cached unit must exist before UpdateGainOffset, which does nothing
            // without both.
            if (!gainOffsetDict.ContainsKey(provider.UnitView.Unit.Base))
            {
                gainOffsetDict.Add(provider.UnitView.Unit.Base, new GainOffset(1, 0));
            }

            if (!_cachedUnits.ContainsKey(provider))
            {
                _cachedUnits.Add(provider, provider.UnitView.Unit);
            }

            UpdateGainOffset(provider.UnitView.Unit, provider);

            if (_cachedUnits.ContainsKey(provider))
            {
                // If the provider's unit changed, the old family is rescaled for the providers
                // still using it, or its coefficients are dropped.
                var oldUnit = _cachedUnits[provider];
                _cachedUnits[provider] = provider.UnitView.Unit;

                if (_cachedUnits.Any(q => q.Value.Base == oldUnit.Base))
                {
                    UpdateGainOffset(oldUnit, null);
                    return;
                }

                gainOffsetDict.Remove(oldUnit.Base);
            }
        }
        /// <summary>
        /// Invoke to fire event when a range has changed.
        /// </summary>
        private void OnChanged(VelleNix.Units.Unit unit)
        {

            var copy = this.Changed;
            if (copy != null)
            {
                copy(this, new GraphRangeChangedEventArgs(unit));
            }
        }

        public void DeRegisterDataGraph(DatasetNormalisedView provider)
        {
            Unit unit;
            _cachedUnits.TryGetValue(provider, out unit);
            _cachedUnits.Remove(provider);

            // A null unit means the provider was never registered, so there is nothing to remove.
            if (unit == null)
            {
                return;
            }

            // Coefficients for a family are kept only while at least one provider uses it.
            // Otherwise they are rescaled over the rest.
            if (!_cachedUnits.Any(q => q.Value.Base == unit.Base))
            {
                gainOffsetDict.Remove(unit.Base);
                return;
            }

            if (unit != null)
            {
                UpdateGainOffset(unit, null);
            }
        }


        private void UpdateGainOffset(Unit unit, DatasetNormalisedView provider)
        {
            System.Console.WriteLine("Updating : " + unit?.ToString());
            GainOffset go;
            gainOffsetDict.TryGetValue(unit.Base, out go);
            // This also guarantees a non-empty set for the Min and Max calls below, which throw on
            // an empty sequence. Changed is raised only when the scale is recalculated.
            if ((go != null) && (_cachedUnits.Keys.Any(a => a.UnitView.Unit.Base == unit.Base)))
            {
                gainOffsetDict[unit.Base].CalculateNormalisationCoeffs(GetChildRanges(unit), GetChildMinResolution(unit));
                if (provider != null)
                {
                    provider.GainOffset = gainOffsetDict[unit.Base];
                }
                OnChanged(unit);
            }
        }

        public void GraphRangeChanged(DatasetNormalisedView sender)
        {

            VelleNix.DebugOut.WriteLine(">TMS3", "GraphRangeChanged : " + sender.UnitView.Unit?.ToString());
            UpdateGainOffset(sender.UnitView.Unit, null);
        }

        private double GetChildMinResolution(Unit unit)
        {
            return _cachedUnits.Keys.Where(a => a.UnitView.Unit.Base == unit.Base).Min(a => a.UnitView.Resolution);
        }

        public double GetMinResolution()
        {
            // Returns 0 when no views are registered.
            if (_cachedUnits.Keys.Count > 0)

                return _cachedUnits.Keys.Min(GetMin);
            return 0;
        }

        private double GetMin(DatasetNormalisedView view)
        {
            // This gives the resolution in normalised units: 0.1 at gain 0.05 gives 0.005. Views
            // without coefficients yield 0.
            if (view.GainOffset != null)
                return view.GainOffset.Gain * view.GainOffset.Resolution;

            return 0;
        }

        private MTCommon.Range GetChildRanges(Unit unit)
        {
            var val = _cachedUnits.Keys.Where(a => a.UnitView.Unit.Base == unit.Base);

            // Takes the lowest minimum and the highest maximum across the family, so every series
            // of that unit base shares one 0–1 scale.
            var childMinVal = val.Min(a => a.UnitView.Range.Minimum);
            var childMaxVal = val.Max(a => a.UnitView.Range.Maximum);
            return new MTCommon.Range(childMinVal, childMaxVal);
        }
    }
}
