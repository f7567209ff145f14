/*
 * Offers the same preview members as the database preview, but for a ReportFileDB record. Values
 * are read straight from the record with no conversion or caching, including the signature and
 * series count. Record property changes are re-raised, and GetReport delegates to the record.
 */
using System;
using MTCommon;
using LORRIRIA.Reports;
using System.Windows.Media;
using LORRIRIA.Security;
using LORRIRIA.Helper_Classes;
using System.Windows.Media.Imaging;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportFilePreviewViewModel : NotifyPropertyChangedBase, IReportPreview, IDragPreviewImage
    {

        private ReportFileDB _report;

        public ReportFilePreviewViewModel(ReportFileDB report)
        {
            this._report = report;
            _report.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_report_PropertyChanged);
        }

        void _report_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Title, Comment and ModifiedUser are renamed. Every other change, including
            // Modified, is raised under the record's own property name.
            switch (e.PropertyName)
            {
                case "Title":
                    OnPropertyChanged(TITLE);
                    break;
                case "Comment":
                    OnPropertyChanged(COMMENT);
                    break;
                case "ModifiedUser":
                    OnPropertyChanged(LAST_MODIFIED_USER);
                    break;
                default:
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        internal ReportFileDB Report
        {
            get { return _report; }
        }

        public string Title
        {
            get { return _report.Title; }
            // Assignments to Title are ignored.
            set { }
        }

        public DateTime CreatedDate
        {
            // Created and Modified are already DateTime values on the record, unlike the binary
            // timestamps of the database preview.
            get { return _report.Created; }
        }

        public string CreationUser
        {
            get { return _report.CreateUser; }
        }

        public DateTime ModifiedDate
        {
            get { return _report.Modified; }
        }

        public string LastModifiedUser
        {
            get { return _report.ModifiedUser; }
        }

        public int SeriesCount
        {
            get { return _report.SeriesCount; }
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
            // The type text is the plain ToString of the record's Type.
            get { return _report.Type.ToString(); }
        }

        public LORRIRIA.Security.Signature SignedUser
        {
            get { return _report.SignedUser; }
        }

        public bool IsSigned
        {
            // Reads the record's signature on every call, with nothing cached.
            get { return _report.SignedUser != null; }
        }

        public ImageSource PreviewImage
        {
            get
            {
                // Created on first use and shared by all file previews.
                if (_previewImage == null)
                    _previewImage = new BitmapImage(new Uri("pack://application:,,,/Resources/DragStop.png", UriKind.Absolute));

                return _previewImage;
            }
        }

        static ImageSource _previewImage;

        public string PreviewName
        {
            get { return Title; }
        }

        public LORRIRIA.Reports.MTReport GetReport()
        {
            return Report.GetReport();
        }
    }
}
