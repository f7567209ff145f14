/*
 * Presents a series' readings as a read-only list of values mapped through a gain and offset, and
 * passes the series' changes on as collection-changed events. The constructor stores the series
 * range, hands itself to the normaliser, then subscribes to ViewPointsChanged. Every indexed read
 * normalises the raw reading on demand through GainOffset, which this class never assigns itself.
 * Appended points become an Add at the end of the list. Any other change re-registers with the
 * normaliser and becomes a Reset. Dispose unsubscribes and deregisters, and it must be called for
 * the view to leave its family.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public partial class GraphDatasetNormaliser
    {
        public partial class GainOffset
        {
            public GainOffset(double gain, double offset)
            {
                Gain = gain;
                Offset = offset;
            }
        }
    }

    /// <summary>
    /// The values of a series on the 0–1 scale of its unit family, read through the family's
    /// gain and offset. Readings added to the series are announced as added values; any other
    /// change of the series as a reset.
    /// </summary>
    public sealed class DatasetNormalisedView : IList<double>, INotifyCollectionChanged, IDisposable
    {
        private readonly GraphDatasetNormaliser _normaliser;
        /// <summary>
        /// The series range as last seen here. On each append it is compared with the current range
        /// to detect that the range has grown.
        /// </summary>
        private MTCommon.Range _range;

        public DatasetNormalisedView(ViewStateBase view, GraphDatasetNormaliser normaliser)
        {
            UnitView = view;
            _normaliser = normaliser;
            // The range is stored before subscribing, so the first append compares against the
            // range the view started with.
            _range = view.Range;
            _normaliser.GetGainOffset(this);
            UnitView.ViewPointsChanged += UnitView_ViewPointsChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public GraphDatasetNormaliser.GainOffset GainOffset { get; set; }

        public ViewStateBase UnitView { get; private set; }

        /// <summary>
        /// Registers the series again under its current unit, so a change of unit moves it to its
        /// new family.
        /// </summary>
        public void UpdateGainOffset()
        {
            _normaliser.GetGainOffset(this);
        }

        private void UnitView_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            // Any change that is not an append may alter both range and unit, so both are
            // refreshed before Reset tells listeners to reread every value.
            if (!e.PointsAdded)
            {
                _range = UnitView.Range;
                UpdateGainOffset();
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                return;
            }

            // A reading outside the range seen so far rescales the whole family.
            if (!UnitView.Range.Equals(_range))
            {
                _range = UnitView.Range;
                // The normaliser is told only when the range differs. An append that stays within
                // the stored range skips this call.
                _normaliser.GraphRangeChanged(this);
            }

            // The added values are normalised after the range check, so if GraphRangeChanged
            // alters GainOffset they use the new one.
            var added = e.AddedPoints.Select(p => GainOffset.Normalise(p.Value)).ToList();
            // The start index is Count minus the number added, which assumes the series already
            // holds the new points. For example, 10 values after appending 3 give a start index of
            // 7.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, Count - added.Count));
        }

        public void Dispose()
        {
            // Unsubscribes first, so no series event reaches a view that the normaliser has
            // already dropped.
            UnitView.ViewPointsChanged -= UnitView_ViewPointsChanged;
            _normaliser.DeRegisterDataGraph(this);
        }

        #region IList<double>

        public double this[int index]
        {
            // Each read normalises the raw value again, so a new GainOffset changes every value at
            // once without copying any data.
            get { return GainOffset.Normalise(UnitView.Values[index].Value); }
            set { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return UnitView.Values.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public IEnumerator<double> GetEnumerator()
        {
            // Count is read on every step, so points appended during iteration are included.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A linear search using exact double equality on normalised values.
        /// </summary>
        public int IndexOf(double item)
        {
            for (int i = 0; i < Count; i++)
                if (this[i] == item)
                    return i;
            return -1;
        }

        public bool Contains(double item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(double[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>
        /// Values come only from the series, so every mutator throws, in line with IsReadOnly being
        /// true.
        /// </summary>
        public void Add(double item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public void Insert(int index, double item) { throw new NotSupportedException(); }
        public bool Remove(double item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }

        #endregion
    }
}
