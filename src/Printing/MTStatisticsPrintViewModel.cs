/*
 * Holds the bindable state for printing a statistics report: section visibility flags, grid data
 * sources for dataset summaries and statistics rows, the report itself, page numbers, a footer and
 * secure signature text. Every setter except IsMultipleHorizontal compares the new value with the
 * stored one and raises OnPropertyChanged only on a real change, so bindings see no notification
 * for a repeated value. The constructor collapses six sections and creates empty grid sources.
 * SecureReasonVisibility is left at the enum default, Visible.
 */
using System.Windows;
using MT.Cloud.Common;
using MTCommon;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Printing
{
    public class MTStatisticsPrintViewModel : NotifyPropertyChangedBase
    {
        private Visibility _summaryVisibility;
        private Visibility _datasetsHeaderVisibility;
        private Visibility _datasetsGridVisibility;
        private Visibility _statisticsHeaderVisibility;
        private Visibility _statisticsVisibility;
        private Visibility _secureSignatureVisibility;

        private GridDataSource<DatasetSummaryVM> _datasetGridSources;
        private GridDataSource<StatisticsGridRow> _statisticsGridSources;
        private MTStatisticsView _report;

        /// <summary>
        /// Both page numbers start at 0 because the constructor does not set them.
        /// </summary>
        private int _verticalPageNum;
        private int _horizontalPageNum;

        /// <summary>
        /// The footer, signature and reason strings start as null until a caller assigns them.
        /// </summary>
        private string _pageFooter;

        private string _secureSignature;
        private string _secureReason;
        private Visibility _secureReasonVisibility;
        /// <summary>
        /// Backs a property whose setter raises no change notification.
        /// </summary>
        private bool _isMultipleHorizontal;

        /// <summary>
        /// The report is stored without a null check. Every section flag except the secure reason
        /// starts Collapsed, so a section appears only after its flag is set to Visible.
        /// </summary>
        public MTStatisticsPrintViewModel(MTStatisticsView report)
        {
            _report = report;

            _summaryVisibility = Visibility.Collapsed;
            _datasetsHeaderVisibility = Visibility.Collapsed;
            _datasetsGridVisibility = Visibility.Collapsed;
            _statisticsHeaderVisibility = Visibility.Collapsed;
            _statisticsVisibility = Visibility.Collapsed;
            _secureSignatureVisibility = Visibility.Collapsed;

            // Grid sources start as empty objects rather than null, so bindings have a source from
            // the start.
            _datasetGridSources = new GridDataSource<DatasetSummaryVM>();
            _statisticsGridSources = new GridDataSource<StatisticsGridRow>();
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no OnPropertyChanged, so a binding does
        /// not see later changes.
        /// </summary>
        public bool IsMultipleHorizontal
        {
            get { return _isMultipleHorizontal; }
            set { _isMultipleHorizontal = value; }
        }

        public Visibility SummaryVisibility
        {
            get { return _summaryVisibility; }
            set
            {
                // Static Equals compares the boxed enum values, so assigning the current value
                // returns before any notification.
                if (Equals(_summaryVisibility, value)) return;
                _summaryVisibility = value;
                OnPropertyChanged(@"SummaryVisibility");
            }
        }

        public Visibility DatasetsHeaderVisibility
        {
            get { return _datasetsHeaderVisibility; }
            set
            {
                // The instance Equals on the enum has the same effect as the static Equals used by
                // the other setters.
                if (_datasetsHeaderVisibility.Equals(value)) return;
                _datasetsHeaderVisibility = value;
                OnPropertyChanged(@"DatasetsHeaderVisibility");
            }
        }

        /// <summary>
        /// The property name differs from its backing field. Bindings use the property name, which
        /// is also the name raised in the notification.
        /// </summary>
        public Visibility DatasetsVisibility
        {
            get { return _datasetsGridVisibility; }
            set
            {
                if (Equals(_datasetsGridVisibility, value)) return;
                _datasetsGridVisibility = value;
                OnPropertyChanged(@"DatasetsVisibility");
            }
        }

        public Visibility StatisticsHeaderVisibility
        {
            get { return _statisticsHeaderVisibility; }
            set
            {
                if (Equals(_statisticsHeaderVisibility, value)) return;
                _statisticsHeaderVisibility = value;
                OnPropertyChanged(@"StatisticsHeaderVisibility");
            }
        }

        public Visibility StatisticsVisibility
        {
            get { return _statisticsVisibility; }
            set
            {
                if (Equals(_statisticsVisibility, value)) return;
                _statisticsVisibility = value;
                OnPropertyChanged(@"StatisticsVisibility");
            }
        }

        public Visibility SecureSignatureVisibility
        {
            get { return _secureSignatureVisibility; }
            set
            {
                if (Equals(_secureSignatureVisibility, value)) return;
                _secureSignatureVisibility = value;
                OnPropertyChanged(@"SecureSignatureVisibility");
            }
        }
        /// <summary>
        /// This flag starts as Visible, the Visibility default, because the constructor leaves it
        /// unset.
        /// </summary>
        public Visibility SecureReasonVisibility
        {
            get { return _secureReasonVisibility; }
            set
            {
                if (Equals(_secureReasonVisibility, value)) return;
                _secureReasonVisibility = value;
                OnPropertyChanged(@"SecureReasonVisibility");
            }
        }

        public MTStatisticsView Report
        {
            get { return _report; }
            set
            {
                // Static Equals treats two nulls as equal, so assigning null over null raises
                // nothing.
                if (Equals(_report, value)) return;
                _report = value;
                OnPropertyChanged(@"Report");
            }
        }

        public string PageFooter
        {
            get { return _pageFooter; }
            set
            {
                // Strings compare by value, so an equal string from elsewhere raises nothing.
                // Changing null to an empty string does notify.
                if (Equals(_pageFooter, value)) return;
                _pageFooter = value;
                OnPropertyChanged(@"PageFooter");
            }
        }

        public string SecureSignature
        {
            get { return _secureSignature; }
            set
            {
                if (Equals(_secureSignature, value)) return;
                _secureSignature = value;
                OnPropertyChanged(@"SecureSignature");
            }
        }

        public string SecureReason
        {
            get { return _secureReason; }
            set
            {
                if (Equals(_secureReason, value)) return;
                _secureReason = value;
                OnPropertyChanged(@"SecureReason");
            }
        }


        public GridDataSource<DatasetSummaryVM> DatasetGridSources
        {
            get { return _datasetGridSources; }
            set
            {
                // Only replacing the whole source raises a notification here. Changes inside the
                // same source object do not.
                if (Equals(_datasetGridSources, value)) return;
                _datasetGridSources = value;
                OnPropertyChanged(@"DatasetGridSources");
            }
        }

        public GridDataSource<StatisticsGridRow> StatisticsGridSources
        {
            get { return _statisticsGridSources; }
            set
            {
                if (Equals(_statisticsGridSources, value)) return;
                _statisticsGridSources = value;
                OnPropertyChanged(@"StatisticsGridSources");
            }
        }

        public int VerticalPageNum
        {
            get { return _verticalPageNum; }
            set
            {
                // int.Equals compares values, so setting the same page number again raises
                // nothing.
                if (_verticalPageNum.Equals(value)) return;
                _verticalPageNum = value;
                OnPropertyChanged(@"VerticalPageNum");
            }
        }

        public int HorizontalPageNum
        {
            get { return _horizontalPageNum; }
            set
            {
                if (_horizontalPageNum.Equals(value)) return;
                _horizontalPageNum = value;
                OnPropertyChanged(@"HorizontalPageNum");
            }
        }
    }
}
