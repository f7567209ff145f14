using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.Security;
using MTCommon;
using VelleNix;

namespace LORRIRIA.Reports
{
    public enum ReportType
    {
        Graph,
        Grid,
        Statistics,
        CollectionHeader
    }

    public enum SaveDestination
    {
        None,
        Database,
        File
    }

    public enum SaveDecision
    {
        SaveToDB,
        SaveToFile
    }

    public interface IReportModifications
    {
        bool Modified { get; }
    }

    /// <summary>
    /// A report: its series, time markers, properties and signature, saved to the database or to a
    /// report file.
    /// </summary>
    [Serializable]
    public abstract class MTReport : ObservableChildrenBase, ISerializable, IReportModifications, IHaveDatabaseKey
    {
        private string _title = string.Empty;
        private string _comment = string.Empty;
        private bool _modified;

        protected MTReport()
        {
            CreatedDate = ModifiedDate = DateTime.Now;
            CreationUser = LastModifiedUser = Secure.CurrentUser == null ? string.Empty : Secure.CurrentUser.Username;
            TimeMarkers = new ObservableCollection<TimeMarkerCollection>();
        }

        protected MTReport(SerializationInfo info, StreamingContext context)
        {
            AttachChildren((DataViewChildrenCollection)info.GetValue("Children", typeof(DataViewChildrenCollection)));
            _title = info.GetString("Title");
            _comment = info.GetString("Comment");
            CreatedDate = info.GetDateTime("CreatedDate");
            ModifiedDate = info.GetDateTime("ModifiedDate");
            CreationUser = info.GetString("CreationUser");
            LastModifiedUser = info.GetString("LastModifiedUser");
            SignedUser = (Signature)info.GetValue("SignedUser", typeof(Signature));
            TimeMarkers = (ObservableCollection<TimeMarkerCollection>)info.GetValue("TimeMarkers", typeof(ObservableCollection<TimeMarkerCollection>));
        }

        public abstract ReportType Type { get; }

        /// <summary>
        /// The control that shows the report in the main window, or null when it has none.
        /// </summary>
        public virtual object View
        {
            get { return null; }
        }

        public string Title
        {
            get { return _title; }
            set { if (_title == value) return; _title = value; OnPropertyChanged("Title"); Modified = true; }
        }

        public string Comment
        {
            get { return _comment; }
            set { if (_comment == value) return; _comment = value; OnPropertyChanged("Comment"); Modified = true; }
        }

        /// <summary>
        /// The start of the report's time range: its earliest series time.
        /// </summary>
        public DateTime StartTime
        {
            get { return Children.StartTime; }
        }

        public DateTime CreatedDate { get; private set; }
        public DateTime ModifiedDate { get; private set; }
        public string CreationUser { get; private set; }
        public string LastModifiedUser { get; private set; }
        public Signature SignedUser { get; private set; }

        public ObservableCollection<TimeMarkerCollection> TimeMarkers { get; private set; }

        public long DatabaseKey { get; set; }

        public bool Modified
        {
            get { return _modified; }
            set { if (_modified == value) return; _modified = value; OnPropertyChanged("Modified"); }
        }

        public SaveDestination LastSaveDestination { get; set; }

        /// <summary>
        /// Set on a report fetched from a report collection file, whose place there is its key:
        /// saving it stores it back into the collection, not in the database.
        /// </summary>
        internal bool IsInCollectionFile { get; set; }
        public string LastSaveLocation { get; set; }
        private bool _saved;
        public bool Saved
        {
            get { return _saved; }
            set { _saved = value; OnPropertyChanged("Saved"); }
        }

        protected override void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true;
        }

        protected override void OnViewPropertyChanged(Reports.DSViewStates.ViewStateBase view, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Modified" && view.Modified)
                Modified = true;
        }

        public void Sign(Signature signature)
        {
            SignedUser = signature;
            OnPropertyChanged("SignedUser");
            if (DatabaseKey > 0 && !IsInCollectionFile)
                global::MTReports.Report.Put(this);
        }

        public void RemoveSign()
        {
            if (SignedUser == null)
                return;
            SignedUser = null;
            OnPropertyChanged("SignedUser");
            if (DatabaseKey > 0 && !IsInCollectionFile)
                global::MTReports.Report.Put(this);
        }

        /// <summary>
        /// Saves to where the report was last saved.
        /// </summary>
        public void Save()
        {
            if (LastSaveDestination == SaveDestination.File)
                Save(LastSaveLocation);
            else
                Save(SaveDestination.Database, null);
        }

        public void Save(string fileName)
        {
            Touch();
            new MTFFReport(this).Save(fileName);
            LastSaveDestination = SaveDestination.File;
            LastSaveLocation = fileName;
            Saved = true;
            Modified = false;
        }

        /// <summary>
        /// Saves to the database: a report already stored there is updated, a new one goes into
        /// the given folder.
        /// </summary>
        public void Save(SaveDestination destination, RPTDirectory folder)
        {
            if (destination == SaveDestination.File)
            {
                Save(LastSaveLocation);
                return;
            }
            Touch();
            if (!IsInCollectionFile)
            {
                if (DatabaseKey > 0)
                    global::MTReports.Report.Put(this);
                else
                    DatabaseKey = MTDB.ImportReport(this, folder ?? MTDB.RPTRoot);
                LastSaveDestination = SaveDestination.Database;
            }
            Saved = true;
            Modified = false;
        }

        private void Touch()
        {
            ModifiedDate = DateTime.Now;
            if (Secure.CurrentUser != null)
                LastModifiedUser = Secure.CurrentUser.Username;
        }

        /// <summary>
        /// Drops the report from the store's cache, so that it is read again when next opened.
        /// </summary>
        public void PurgeFromCache()
        {
            global::MTReports.Report.Purge(this);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Children", Children);
            info.AddValue("Title", Title);
            info.AddValue("Comment", Comment);
            info.AddValue("CreatedDate", CreatedDate);
            info.AddValue("ModifiedDate", ModifiedDate);
            info.AddValue("CreationUser", CreationUser);
            info.AddValue("LastModifiedUser", LastModifiedUser);
            info.AddValue("SignedUser", SignedUser);
            info.AddValue("TimeMarkers", TimeMarkers);
        }

        /// <summary>
        /// The number of significant decimal digits of a value, up to 15: 0.25 gives 2, 30 gives 0.
        /// </summary>
        public static int GetNumberofSigDigits(double value)
        {
            return value.GetPrecision();
        }
    }
}
