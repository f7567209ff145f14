/*
 * Wraps a database Dataset as a bindable preview row, exposing its fields as display-ready
 * properties and supplying a drag preview image and name. Change notifications from the dataset
 * are raised again under the same property name. A view-model property therefore refreshes only
 * when its name matches the one the dataset raises.
 */
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using VelleNix;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LORRIRIA.DirectoryClasses
{
    public class DatasetPreviewViewModel : NotifyPropertyChangedBase, IDragPreviewImage
    {

        #region Fields

        Database.Dataset _dataset;
        /// <summary>
        /// This field is static, so one preview image is shared by every instance and loaded on
        /// first use.
        /// </summary>
        static ImageSource _previewImage;

        #endregion

        public DatasetPreviewViewModel(Database.Dataset dataset, CommandsViewModel ChildCommands)
        {
            _dataset = dataset;
            _dataset.PropertyChanged += _dataset_PropertyChanged;
            CommandsVM = ChildCommands;
        }

        void _dataset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #region Commands VMs
        public CommandsViewModel CommandsVM { get;private set; }

        #endregion

        internal Database.Dataset Dataset
        {
            get { return _dataset; }
        }

        #region Properties

        public string Model
        {
            get { return _dataset.DeviceType; }
        }

        public string Device_Name
        {
            get { return _dataset.User_DeviceID; }
        }

        public string Last_Calibrated
        {
            get 
            { 
                var ret = _dataset.Last_Cal.FromUTCBinary();

                // A value of Unspecified kind is taken as UTC so that ToUniversalTime below
                // doesn't shift it by the local offset. Anything at or before the epoch means no
                // calibration was recorded.
                if (ret.Kind == DateTimeKind.Unspecified)
                    ret = DateTime.SpecifyKind(ret, DateTimeKind.Utc);

                if (ret.ToUniversalTime() <= VelleNix.Extensions.MTEPOCH)
                    return Properties.Resources.Never;     

                return ret.ToLocalTime().ToString(Helpers.GetShortDateFormat()); 
            }
        }

        public Device.ReadingRateInfo ReadingRate
        {
            get { return new Device.ReadingRateInfo(_dataset.ReadingRate); }
        }

        public long Readings
        {
            get { return _dataset.Readings; }
        }

        public string Device_Serial
        {
            get { return _dataset.Serial; }
        }

        public DateTime Start_Time
        {
            get { return _dataset.StartTime.FromUTCBinary(); }
        }

        public DateTime DownloadTime
        {
            get 
            { 
                // DownloadTime holds DateTime binary data, and when it has no value MinValueUTC is
                // returned instead of null.
                if(_dataset.DownloadTime.HasValue)
                    return System.DateTime.FromBinary(_dataset.DownloadTime.Value).ToLocalTime();
                return DateTimeExtensions.MinValueUTC;
            }
        }

        public long Triggers
        {
            get { return _dataset.Triggers; }
        }

        public DatasetRelativeDate RelativeDate
        {
            get
            {
                // Checks run from most recent: today, then yesterday, then earlier this week, then
                // last week. For a day earlier this week, the DayOfWeek number is cast straight to
                // DatasetRelativeDate. For example, a start on Tuesday returns the member whose
                // value is 2.
                if (DateTime.Now.Year == Start_Time.Year && DateTime.Now.DayOfYear == Start_Time.DayOfYear)
                    return DatasetRelativeDate.Today;
                if (Start_Time.Date == DateTime.Now.Date.AddDays(-1))
                    return DatasetRelativeDate.Yesterday;
                if (Start_Time.IsDuringThisWeek())
                    return (DatasetRelativeDate)Start_Time.DayOfWeek;
                if (Start_Time.IsDuringLastWeek())
                    return DatasetRelativeDate.LastWeek;
                return DatasetRelativeDate.Older;
            }
        }

        public bool IsRealTime
        {
            get { return _dataset.IsRealtime; }
        }

        #endregion

        #region Image Properties

        public ImageSource PreviewImage 
        { 
            get
            {
                if (_previewImage == null)
                {
                    // A pack URI pointing into the LORRIRIA.Common assembly's images folder.
                    _previewImage = new BitmapImage(new Uri("pack://application:,,,/LORRIRIA.Common;component/images/preview_64.png"));
                }
                return _previewImage;
            }
        }
        public string PreviewName 
        { 
            get { return Device_Name; }
        }

        #endregion
    }
}
