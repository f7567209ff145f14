using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LORRIRIA.Reports.DSViewStates;
using MTCommon;
using VelleNix;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// The time range a report is limited to, and whether that limit is on.
    /// </summary>
    [Serializable]
    public class DateRangeViewModel : NotifyPropertyChangedBase
    {
        private DateTime _startDate;
        private DateTime _endDate;
        private bool _visible;

        public DateTime StartDate
        {
            get { return _startDate; }
            set { if (_startDate == value) return; _startDate = value; OnPropertyChanged("StartDate"); }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { if (_endDate == value) return; _endDate = value; OnPropertyChanged("EndDate"); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { if (_visible == value) return; _visible = value; OnPropertyChanged("Visible"); }
        }
    }

    /// <summary>
    /// The series of a report, with the report's time range.
    /// </summary>
    public class DataViewChildrenCollection : ObservableCollection<ViewStateBase>, IHaveDatabaseKey
    {
        public DataViewChildrenCollection()
        {
            DateRangeVM = new DateRangeViewModel();
        }

        public long DatabaseKey { get; set; }

        public DateRangeViewModel DateRangeVM { get; private set; }

        /// <summary>
        /// The start of the range when it is on, otherwise the earliest time of the series.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                if (TimeVisibility)
                    return DateRangeVM.StartDate;
                var starts = this.Where(v => v.Time.Count > 0).Select(v => v.Time[0]).ToList();
                return starts.Count > 0 ? starts.Min() : DateRangeVM.StartDate;
            }
            set { DateRangeVM.StartDate = value; }
        }

        public DateTime EndTime
        {
            get { return DateRangeVM.EndDate; }
            set { DateRangeVM.EndDate = value; }
        }

        public bool TimeVisibility
        {
            get { return DateRangeVM.Visible; }
            set { DateRangeVM.Visible = value; }
        }

        /// <summary>
        /// The datasets the series show.
        /// </summary>
        public IEnumerable<Dataset> Datasets
        {
            get { return this.OfType<DSViewStates.DatasetViewState>().Select(v => v.Dataset).Distinct(); }
        }

        /// <summary>
        /// The format the report shows its times in.
        /// </summary>
        public string DateFormat
        {
            get { return Helpers.GetDateTimeFormat(); }
        }

        public void AddMany(IEnumerable<ViewStateBase> views)
        {
            foreach (ViewStateBase view in views)
                Add(view);
        }
    }
}
