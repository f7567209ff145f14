/*
 * Wraps a database Report row for listing and dragging. It re-raises the row's property changes
 * under this wrapper's own names. Timestamps are stored values converted through FromUTCBinary.
 * The signature is deserialized from the Signatures field on first read and cached until a
 * Signatures change clears it. GetReport fetches the full report again by its ID.
 */
using System;
using VelleNix;
using MTCommon;
using LORRIRIA.Database;
using LORRIRIA.Reports;
using LORRIRIA.Helper_Classes;
using System.Windows.Media;
using LORRIRIA.Security;
using LORRIRIA.Properties;
using MTCommon.Extensions;
using System.Windows.Media.Imaging;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportDBPreviewViewModel : NotifyPropertyChangedBase, IHaveDatabaseKey, IReportPreview, IDragPreviewImage
    {
        /// <summary>
        /// Property names used when raising change notifications for the matching members below.
        /// </summary>
        public const string CREATED_DATE = "CreatedDate";
        public const string CREATION_USER = "CreationUser";
        public const string LAST_MODIFIED_USER = "LastModifiedUser";
        public const string MODIFIED_DATE = "ModifiedDate";
        public const string SIGNED_USER = "SignedUser";

        private Report _report;
        private CommandsViewModel _commandsVM;
        private Signature _signature;

        public ReportDBPreviewViewModel(Report report, CommandsViewModel childCommands)
        {
            this._report = report;
            // The report keeps a reference to this wrapper through the handler for as long as it
            // is subscribed.
            _report.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_report_PropertyChanged);
            this.CommandsVM = childCommands;
        }

        void _report_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Row field names are mapped to the wrapper's property names. For example, a
                // Modified change is raised as the modified-date string property. Any unmapped
                // name is passed on unchanged.
                case "Title":
                    OnPropertyChanged(TITLE);
                    break;
                case "Comment":
                    OnPropertyChanged(COMMENT);
                    break;
                case "Modified":
                    OnPropertyChanged(MODIFIED_DATE_STRING);
                    break;
                case "ModifiedUser":
                    OnPropertyChanged(LAST_MODIFIED_USER);
                    break;
                case "Signatures":
                    // Dropping the cache makes the next SignedUser read deserialize the new
                    // Signatures value.
                    _signature = null;
                    OnPropertyChanged(IS_SIGNED);
                    OnPropertyChanged(SIGNATURE_DATE_STRING);
                    break;
                default:
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        public CommandsViewModel  CommandsVM
        {
            get { return _commandsVM; }
            private set { _commandsVM = value; }
        }

        internal Report Report
        {
            get { return _report; }
        }

        public string Title
        {
            get { return _report.Title; }
            // Title is read-only through this wrapper, and assignments are ignored.
            set { }
        }

        public DateTime CreatedDate
        {
            get { return _report.Created.FromUTCBinary(); }
        }

        public string CreationUser
        {
            get { return _report.CreateUser; }
        }

        public DateTime ModifiedDate
        {
            get { return _report.Modified.FromUTCBinary(); }
        }

        public string LastModifiedUser
        {
            get { return _report.ModifiedUser; }
        }

        public int SeriesCount
        {
            // Loads the dataset view states on every read before counting them.
            get { MTDB.LoadDatasetViewStates(_report); return _report.Collection.DatasetViewStates.Count; }
        }

        public string Comment
        {
            get { return _report.Comment; }
            set
            {
                if (_report.Comment != value)
                {
                    _report.Comment = value;

                    this.OnPropertyChanged(NotifyPropertyChangedBase.COMMENT);
                }
            }
        }

        public string Type
        {
            // The stored number is cast to ReportType and shown by its description.
            get { return ((LORRIRIA.Reports.ReportType)_report.Type).GetDescription(); }
        }

        public bool IsSigned
        {
            // Goes through SignedUser, so the first check may deserialize the signature.
            get { return SignedUser != null; }
        }

        public Signature SignedUser
        {
            get 
            {
                if (_signature == null)
                {
                    // With no stored signatures the result is null and nothing is cached, so the
                    // field is checked again on the next read.
                    if (_report.Signatures == null)
                        return null;

                    _signature = Signature.Deserialize(_report.Signatures);
                }

                return _signature; 
            }
        }

        #region IHaveDatabaseKey Members

        public long DatabaseKey
        {
            get { return _report.ReportID; }
            // The key always comes from ReportID, and assignments are ignored.
            set { }
        }

        public ImageSource PreviewImage
        {
            get 
            {
                // The drag image is static, so it is created on first use and shared by every
                // instance of this class.
                if (_previewImage == null)
                    _previewImage = new BitmapImage(new Uri("pack://application:,,,/Resources/DragStop.png", UriKind.Absolute));

                return _previewImage; 
            }
        }

        static ImageSource _previewImage;
       

        #endregion

        #region IReportPreview Members

        public string PreviewName
        {
            get { return Title; }
        }

        public LORRIRIA.Reports.MTReport GetReport()
        {
            // Fetches the full report from storage by ID instead of using the wrapped row.
            return global::MTReports.Report.Fetch(this.Report.ReportID);
        }

        #endregion
    }
}
