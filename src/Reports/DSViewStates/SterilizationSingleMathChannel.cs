/*
 * Computes cumulative sterilization lethality from one temperature channel. Each pair of
 * consecutive readings adds the lethality rate at the lower of the two temperatures, weighted by
 * the elapsed time over the trefSeconds time base. The total restarts whenever the temperature
 * rises past Tmin. Tmin, ZValue, Tref and trefSeconds are serialized by name. Changing any of them
 * triggers a full recalculation and marks the channel modified.
 */
using System;
using System.Linq;

namespace LORRIRIA.Reports.DSViewStates
{
    public abstract class SterilizationSingleMathChannel : SingleMathChannel
    {
        private double _Tmin;
        private double _Z;
        private double _Tref;
        private int _trefSeconds;

        protected SterilizationSingleMathChannel()
        {
            this.SetTitle();
            this.InitializePrecisionResolution();
            // Parameter defaults are set only for new instances. The serialization constructor
            // reads them from the stream instead.
            this.InitializeSterilizationValues();
        }

        protected SterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctx) : base(info, ctx)
        {
            this.SetTitle();
            this.InitializePrecisionResolution();

            // Entries are matched by name, so a missing entry leaves its parameter at 0 and
            // unknown entries are ignored.
            System.Runtime.Serialization.SerializationInfoEnumerator enu = info.GetEnumerator();
            while (enu.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry entry = enu.Current;
                switch (entry.Name)
                {
                    case "Tmin":
                        Tmin = info.GetDouble(entry.Name);
                        break;

                    case "Z":
                        ZValue = info.GetDouble(entry.Name);
                        break;

                    case "Tref":
                        Tref = info.GetDouble(entry.Name);
                        break;

                    case "trefSeconds":
                        trefSeconds = info.GetInt32(entry.Name);
                        break;
                }
            }

            // The property setters above set Modified to true, so it is cleared here so that a
            // freshly loaded channel counts as unchanged.
            this.Modified = false;
        }

        public override string Description
        {
            get { return LORRIRIA.Properties.StatisticsRes.SterilizationDescShort; }
        }

        public double Tmin
        {
            get { return this._Tmin; }
            set
            {
                // Every parameter setter exits early on an equal value, so it recalculates only
                // when the value really changes.
                if (value == this._Tmin) return;
                this._Tmin = value;
                base.OnPropertyChanged("Tmin");
                this.Recalculate();
                this.Modified = true;
            }
        }

        public double ZValue
        {
            get { return this._Z; }
            set
            {
                if (value == this._Z) return;
                this._Z = value;
                base.OnPropertyChanged("ZValue");
                this.Recalculate();
                this.Modified = true;
            }
        }

        public double Tref
        {
            get { return this._Tref; }
            set
            {
                if (value == this._Tref) return;
                this._Tref = value;
                base.OnPropertyChanged("Tref");
                this.Recalculate();
                this.Modified = true;
            }
        }

        public int trefSeconds
        {
            get { return this._trefSeconds; }
            set
            {
                if (value == this._trefSeconds) return;
                this._trefSeconds = value;
                base.OnPropertyChanged("trefSeconds");
                this.Recalculate();
                this.Modified = true;
            }
        }

        public bool CanDisplayAdditionalData
        {
            get { return false; }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Tmin", Tmin);
            info.AddValue("Z", ZValue);
            info.AddValue("Tref", Tref);
            info.AddValue("trefSeconds", trefSeconds);
        }

        protected virtual void SetTitle()
        {
            Title = "Sterilization Calculation";
        }

        protected virtual void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 121.11111111111;
            this.ZValue = 10;
            this.trefSeconds = 60;
        }

        protected virtual void InitializePrecisionResolution()
        {
            Precision = 2;
            Resolution = .01;
        }

        /// <summary>
        /// Both incoming units are ignored, and the channel is always forced to the unit from
        /// GetUnit.
        /// </summary>
        protected override bool UpdateUnit(VelleNix.Units.Unit baseUnit, VelleNix.Units.Unit viewUnit)
        {
            var unit = this.GetUnit();

            bool changed = ViewBaseUnit != unit || Unit != unit;

            if (changed)
            {
                this.ViewBaseUnit = unit;
                this.Unit = unit;
            }

            return changed;
        }

        protected virtual VelleNix.Units.Unit GetUnit()
        {
            return VelleNix.Units.Lethality.Instance;
        }

        protected override void UpdatePrecisionResolution()
        {

        }

        protected override void DoCalculation(int startIndex)
        {
            var dataset = this.Dataset;
            // A new interval needs reading startIndex+1 to exist. With fewer readings nothing is
            // computed and no event is raised.
            if (dataset == null || dataset.Readings.Count <= startIndex + 1)
                return;

            TimeSpan diff;
            var trefTime = new System.TimeSpan(0, 0, this.trefSeconds );

            double curTemp;
            double r = this.Dataset.Device.Channels[this.ChannelIndex].Resolution;
            // An incremental run continues the running total from the last stored value instead of
            // restarting at 0.
            double lastLethality = this._values.Count > 0 ? this._values.Last().Value : 0;
            // Value k covers the interval from reading k to reading k+1. That is why a run
            // starting at _values.Count begins at reading startIndex+1.
            for (int i = startIndex + 1; i < dataset.Readings.Count; i++)
            {
                var curValue = dataset.Readings[i].ChannelValues[this.ChannelIndex];

                // Rounding to 12 digits removes tiny conversion noise before the comparisons with
                // Tmin.
                double x0 = Math.Round(DatasetConversionHelper.ConvertSingleReading(i - 1, this.Dataset, this.ChannelIndex, VelleNix.Units.TemperatureC.Instance, r), 12);
                double x1 = Math.Round(DatasetConversionHelper.ConvertSingleReading(i, this.Dataset, this.ChannelIndex, VelleNix.Units.TemperatureC.Instance, r), 12);
                // The lower temperature of the pair is used, which never overstates the lethality
                // for that interval.
                curTemp = Math.Min(x0, x1);

                diff = dataset.Time[i] - dataset.Time[i - 1];

                // An upward crossing of Tmin starts a new cycle, and the accumulated total goes
                // back to 0 before the interval is added.
                if (x0 <= Tmin && x1 > Tmin)
                {
                    lastLethality = 0.0;
                }

                // With the defaults and a 30 s interval at 111.11111111111 °C, this adds 10^(-1) ×
                // (0.5 / 1) = 0.05 to the total.
                lastLethality += GetLethality(curTemp) * (diff.TotalMinutes / trefTime.TotalMinutes);
                this.AddPoint(lastLethality, curValue.Status, dataset.Time[i], i - 1);
            }

            // Only the points added in this run are reported to listeners.
            this.OnViewPointsChanged(this._values.Skip(startIndex).ToArray());
        }

        private double GetLethality(double temperature)
        {
            // The result is 10^((T − Tref)/Z). Below Tmin it is 0, and NaN also gives 0 because
            // the negated comparison is true.
            return !(temperature >= Tmin) ? 0.0 : Math.Pow(10.0, ((temperature - Tref) / ZValue));
        }
    }
}
