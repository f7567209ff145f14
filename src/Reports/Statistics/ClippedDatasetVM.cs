/*
 * Keeps a start and end index window over a view state's values so that it matches a date range,
 * and raises ValuesUpdateEvent after each rebuild. The constructor wraps the view's values in a
 * FakeList. It runs BuildValues whenever the range's StartDate, EndDate or Visible changes and
 * whenever the view raises ViewPointsChanged. BuildValues compares the range with the view's Time
 * list in UTC and writes the result through the StartIndex and EndIndex setters, which push it
 * into Values. Dispose detaches both sources and clears the references.
 */
using MTCommon;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LORRIRIA.Reports.Statistics
{
    public class ClippedDatasetVM : NotifyPropertyChangedBase, IDisposable
    {
        private ViewStateBase _ViewState;
        public ViewStateBase ViewState
        {
            get { return _ViewState; }
            private set { _ViewState = value; }
        }

        private DateRangeViewModel _DateRange;
        public DateRangeViewModel DateRange
        {
            get { return _DateRange; }
            private set { _DateRange = value; }
        }

        public event EventHandler ValuesUpdateEvent;

        private PropertyObserver<DateRangeViewModel> _DateRangeObserver;
        public ClippedDatasetVM(ViewStateBase view, DateRangeViewModel rangeModel)
        {
            DateRange = rangeModel;
            ViewState = view;
            Values = new FakeList<DBox>(view.Values);

            // Each handler ignores its argument and rebuilds the whole window.
            _DateRangeObserver = new PropertyObserver<DateRangeViewModel>(rangeModel)
                .RegisterHandler(n => n.StartDate, nullObj => BuildValues())
                .RegisterHandler(n => n.EndDate, nullObj => BuildValues())
                .RegisterHandler(n => n.Visible, nullObj => BuildValues());

            ViewState.ViewPointsChanged += ViewState_ViewPointsChanged;

            // Builds once so the window is valid before any change arrives.
            BuildValues();
        }

        private FakeList<DBox> _Values;
        public FakeList<DBox> Values
        {
            get { return _Values; }
            set
            {
                if (value == _Values)
                    return;

                _Values = value;
                OnPropertyChanged("Values");
            }
        }

        private int _EndIndex;
        public int EndIndex
        {
            get { return _EndIndex; }
            set
            {
                // Values.End is written before the equality check, so the list is updated even
                // when the index stays the same.
                Values.End = value;
                if (value == _EndIndex)
                    return;

                _EndIndex = value;
                OnPropertyChanged("EndIndex");
            }
        }

        private int _StartIndex;
        public int StartIndex
        {
            get { return _StartIndex; }
            set
            {
                Values.Start = value;
                if (value == _StartIndex)
                    return;

                _StartIndex = value;
                OnPropertyChanged("StartIndex");
            }
        }        

        private void ViewState_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {            
            BuildValues();
        }

        private void OnValuesUpdated()
        {
            var ev = ValuesUpdateEvent;
            if (ev != null) ev(this, new EventArgs());
        }

        /// <summary>
        /// Scans from index 0 and returns the first index whose time is not earlier than gtDate.
        /// For example, with times 10:00, 11:00 and 12:00 and gtDate 10:30, it returns 1. The
        /// caller must make sure some time is at or after gtDate.
        /// </summary>
        public int SearchForTimeIndexGreaterThan(DateTime gtDate, IList<DateTime> times)
        {
            var i = 0;

            var date = gtDate.ToUniversalTime();

            while (date > times[i].ToUniversalTime()) i++;

            return i;
        }

        /// <summary>
        /// Scans back from the last index and returns the last index whose time is not later than
        /// ltDate. For example, 11:30 gives 1 for the times above. The caller must make sure some
        /// time is at or before ltDate.
        /// </summary>
        public int SearchForTimeIndexLessThan(DateTime ltDate, IList<DateTime> times)
        {
            var i = times.Count - 1;

            var date = ltDate.ToUniversalTime();
            
            while (date < times[i].ToUniversalTime()) i--;
            
            return i;
        }

        public void BuildValues()
        {
            if (DateRange.Visible == true)
            {
                var dateRangeStart = DateRange.StartDate.ToUniversalTime();
                var dateRangeEnd = DateRange.EndDate.ToUniversalTime();

                // An empty view, or a range that starts after the last sample or ends at or before
                // the first sample, gives the empty window 0..0. Otherwise both searches are
                // guaranteed to find a match.
                if(ViewState.Values.Count == 0 || dateRangeStart > ViewState.Time.Last().ToUniversalTime() || dateRangeEnd <= ViewState.Time.First().ToUniversalTime())
                {
                    StartIndex = 0;
                    EndIndex = 0;
                }

                else
                {
                    // StartIndex must be set first because the next line reads it.
                    StartIndex = SearchForTimeIndexGreaterThan(dateRangeStart, ViewState.Time);
                    // EndIndex is exclusive, one past the last sample in range. Max stops the
                    // window from inverting: for times 10, 11 and 12 and a range of 10:20 to
                    // 10:40, the start is 1, the back search gives 0, so 0 + 1 = 1, and the window
                    // is empty.
                    EndIndex = Math.Max(StartIndex, SearchForTimeIndexLessThan(dateRangeEnd, ViewState.Time) + 1);                
                }

                OnValuesUpdated();
            }
            else
            {
                // A hidden range exposes every value.
                StartIndex = 0;
                EndIndex = ViewState.Values.Count;
                OnValuesUpdated();
            }           
        }

        public void Dispose()
        {
            var view = ViewState;
            if (view != null)
                ViewState.ViewPointsChanged -= ViewState_ViewPointsChanged;
            ViewState = null;

            var observe = _DateRangeObserver;
            if (observe != null)
                observe.UnregisterHandler(n => n.StartDate)
                    .UnregisterHandler(n => n.EndDate)
                    .UnregisterHandler(n => n.Visible);
            _DateRangeObserver = null;

            Values = null;
            DateRange = null;
        }
    }
}
