/*
 * Keeps a set of reports together as one collection file. Each report is stored as a byte bin in a
 * ByteBinSerializerHelper, and each has a ReportFileDB preview entry. When the collection is built
 * from a directory, serializing it fetches every report in that directory again by ID into a fresh
 * helper and rebuilds the previews. A deserialized collection has no directory, so it writes its
 * existing bins and previews back unchanged. When the helper raises ReportSaved, the collection
 * saves itself to OldFileName and then refreshes the matching preview.
 */
using MTCommon;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
	[Serializable]
	public class MTReportCollection : NotifyPropertyChangedBase, ISerializable, IReportModifications
	{
		#region Properties

		private List<byte[]> _reportStreams = new List<byte[]>();
		protected ByteBinSerializerHelper _helper = new ByteBinSerializerHelper();

		private Report HeaderDB { get; set; }
        /// <summary>
        /// First throws InvalidOperationException if no preview has the CollectionHeader type.
        /// </summary>
        private ReportFileDB HeaderFile => _previews.First(a => a.Type == ReportType.CollectionHeader);

        [NonSerialized]
		protected RPTCollectionDirectory _directory;

		public ObservableCollection<ReportFileDB> Previews
		{
			get { return _previews; }
		}

		private ObservableCollection<ReportFileDB> _previews;

        public string Name
        {
            get
            {
                if (HeaderDB != null)
                {
                    return HeaderDB.Title;
                }
                // HeaderDB is only set by the directory constructor, so a deserialized collection
                // takes its name from the header preview.
                return HeaderFile.Title;
            }
        }

        #endregion Properties

        #region Constructors

        public MTReportCollection()
		{
			_previews = new ObservableCollection<ReportFileDB>();
			// Every constructor hooks this handler, so a report saved through the helper always
			// triggers a save of the whole collection.
			_helper.ReportSaved += _helper_ReportSaved;
		}

		public MTReportCollection(RPTCollectionDirectory directory) : this()
		{
			_directory = directory;
			// Throws if the directory holds no report of type CollectionHeader.
			HeaderDB = _directory.Reports.First(a => a.Type == (int)ReportType.CollectionHeader);
		}

		/// <summary>
		/// Restores only the helper and the previews; _directory and HeaderDB stay null, so later
		/// serializations keep the stored bins.
		/// </summary>
		protected MTReportCollection(SerializationInfo info, StreamingContext context)
		{
			_helper = (ByteBinSerializerHelper)info.GetValue("helper", typeof(ByteBinSerializerHelper));
			// Hooks the restored helper so its saves reach this instance.
			_helper.ReportSaved += _helper_ReportSaved;
			_previews = (ObservableCollection<ReportFileDB>)info.GetValue("previews", typeof(ObservableCollection<ReportFileDB>));
		}

		#endregion Constructors

		#region Modification Flag

		protected void UpdateLastUser()
		{
			Modified = true;
		}
        
        private bool _modified;
		public bool Modified
		{
			get 
			{ 
                return _modified; 
            }
			set
			{
				if (value != _modified)
				{
					_modified = value;
					OnPropertyChanged("Modified");
				}
			}
		}

		#endregion Modification Flag

		#region Helper Support

		/// <summary>
		/// Save runs first, writing the collection to OldFileName; it throws ArgumentException when
		/// no file name is set. First then throws if no preview has the saved report's key.
		/// </summary>
		private void _helper_ReportSaved(object sender, ReportSavedEventArgs e)
		{
			Console.WriteLine(sender + " was told that report " + e.Report +
							  " had been stored in the database under the title " + e.Report.Title);
			Save();
			_previews.First(a => a.ReportID == e.Report.DatabaseKey).Update(e.Report);
		}

		#endregion Helper Support

		#region Serialization

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (_directory != null)
			{
				// Fresh bins, or a report stored by an earlier save keeps the bin it had then.
				_helper = new ByteBinSerializerHelper();
				_helper.ReportSaved += _helper_ReportSaved;
				BuildReportFromDB();
			}
			info.AddValue("helper", _helper);
			info.AddValue("previews", _previews);
			// Clearing the flag after writing marks the current state as captured.
			Modified = false;
		}

        /// <summary>
        /// Stores the report bin and appends a preview whose index is the count before adding; with
        /// 3 previews, the new one gets index 3.
        /// </summary>
        public virtual void AddReport(ReportDBPreviewViewModel model)
        {
            _helper.StoreObject(model.GetReport());
            Previews.Add(ReportFileDB.Construct(model.Report, this, Previews.Count));
        }

        private void BuildReportFromDB()
		{
			foreach (var report in _directory.Reports.Select(a => global::MTReports.Report.Fetch(a.ReportID)))
			{
				_helper.StoreObject(report);
			}

			// Select is deferred, so i++ runs once per report while the ObservableCollection
			// constructor enumerates it, giving indices 0 to n-1 in directory order.
			var i = 0;
            _previews = new ObservableCollection<ReportFileDB>(_directory.Reports.Select(a => ReportFileDB.Construct(a, this, i++)));
        }

		public byte[] Serialize()
		{ 
			return SerializerHelper.SerializeToFile(this);
		}

		public static MTReportCollection Deserialize(byte[] inBytes)
		{ 
			return (MTReportCollection)SerializerHelper.DeserializeFromFile(inBytes);
		}

		public MTReport GetReport(ReportFileDB fromPreview)
		{
			// Looks up the stored report by the preview's ReportID.
			return _helper.FetchReportByKey(fromPreview.ReportID);
		}

		#endregion Serialization

		#region Save User Portions

		private string _oldFileName;
		public string OldFileName
		{
			get { return _oldFileName; }
			set { _oldFileName = value; }
		}

		public void Save()
		{
			// Reuses the last file name passed to Save(string).
			Save(OldFileName);
		}

		public void Save(string fileName)
		{
			if (string.IsNullOrWhiteSpace(fileName))
			{
				throw new ArgumentException(ExceptionsRes.InvalidFileName);
			}

			// create the file
			var writer = new MTFFCollectionReport(this);
			// OldFileName is only updated after the writer returns, so a failed write keeps the
			// previous name.
			writer.Save(fileName);

			// store this as the new fileName
			OldFileName = fileName;
		}

		#endregion Save User Portions
	}
}
