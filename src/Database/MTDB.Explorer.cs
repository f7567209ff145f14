using System;
using System.Collections.Generic;
using System.Data;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using MemoryStream = System.IO.MemoryStream;
using StreamReader = System.IO.StreamReader;
using Directory = LORRIRIA.Database.Directory;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA
{
    /// <summary>
    /// The folder trees, recycle bins, dataset and report moves, and the stored series of reports.
    /// </summary>
    public static partial class MTDB
    {
        #region Store

        /// <summary>
        /// Makes a store of the program's data folder that has no tables yet: runs the statements
        /// of the embedded script that creates them.
        /// </summary>
        internal static void CreateTables(System.Data.Common.DbConnection store, string script)
        {
            System.IO.Directory.CreateDirectory(Methods.Enviroment.DataFolder);
            store.Open();
            try
            {
                using (var check = store.CreateCommand())
                {
                    check.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='table'";
                    if (Convert.ToInt64(check.ExecuteScalar()) == 0)
                        using (var reader = new StreamReader(typeof(MTDB).Assembly.GetManifestResourceStream(script)))
                            foreach (string statement in reader.ReadToEnd().Split(';').Where(s => s.Trim().Length > 0))
                                using (var create = store.CreateCommand())
                                {
                                    create.CommandText = statement;
                                    create.ExecuteNonQuery();
                                }
                }
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Opens the context; on first start creates the empty store: its tables, then the
        /// hidden roots with the top folders and recycle bins under them.
        /// </summary>
        private static MTDBEntities OpenStore()
        {
            var db = new MTDBEntities();
            CreateTables(((EntityConnection)db.Connection).StoreConnection, "Database.MTDBModel.sql");
            if (!db.Directories.OfType<DSHiddenRoot>().Any())
            {
                var hidden = DSHiddenRoot.CreateDSHiddenRoot(0, 0, "Datasets", 0, true);
                hidden.Children.Add(DSRootDirectory.CreateDSRootDirectory(0, 0, "Datasets", 0, true));
                hidden.Children.Add(DSRecycleDirectory.CreateDSRecycleDirectory(0, 0, "Recycle bin", 0, true));
                db.Directories.AddObject(hidden);
            }
            if (!db.Directories.OfType<RPTHiddenRoot>().Any())
            {
                var hidden = RPTHiddenRoot.CreateRPTHiddenRoot(0, 0, "Reports", 0, true);
                hidden.Children.Add(RPTRootDirectory.CreateRPTRootDirectory(0, 0, "Reports", 0, true));
                hidden.Children.Add(RPTRecycleDirectory.CreateRPTRecycleDirectory(0, 0, "Recycle bin", 0, true));
                db.Directories.AddObject(hidden);
            }
            db.SaveChanges();
            return db;
        }

        #endregion

        #region Roots and recycle bins

        public static DSDirectory DSRoot
        {
            get { return Db.Directories.OfType<DSRootDirectory>().First(); }
        }

        public static DSDirectory RecycleDSDirectory
        {
            get { return Db.Directories.OfType<DSRecycleDirectory>().First(); }
        }

        public static RPTDirectory RecycleRPTDirectory
        {
            get { return Db.Directories.OfType<RPTRecycleDirectory>().First(); }
        }

        #endregion

        #region Folders

        /// <summary>
        /// Adds a folder of the parent's kind under it.
        /// </summary>
        public static void CreateFolder(Directory parent, string name)
        {
            Directory child = parent is RPTDirectory
                ? (Directory)RPTDirectory.CreateRPTDirectory(0, parent.DirectoryID, name, 0, false)
                : DSDirectory.CreateDSDirectory(0, parent.DirectoryID, name, 0, false);
            parent.Children.Add(child);
            Db.SaveChanges();
        }

        /// <summary>
        /// Adds a report collection under a report folder.
        /// </summary>
        public static void CreateCollection(RPTDirectory parent, string name)
        {
            parent.Children.Add(RPTCollectionDirectory.CreateRPTCollectionDirectory(0, parent.DirectoryID, name, 0, false));
            Db.SaveChanges();
        }

        public static void RenameFolder(Directory folder, string name)
        {
            folder.Name = name;
            Db.SaveChanges();
        }

        public static void MoveFolder(Directory folder, Directory target)
        {
            folder.Parent = target;
            Db.SaveChanges();
        }

        /// <summary>
        /// Reads the folder's child folders anew.
        /// </summary>
        public static void RefreshDir(Directory folder)
        {
            folder.Children.Load(MergeOption.OverwriteChanges);
        }

        /// <summary>
        /// Reads the folder's reports or datasets anew.
        /// </summary>
        public static void PopulateFolder(Directory folder)
        {
            if (folder is RPTDirectory)
                ((RPTDirectory)folder).Reports.Load(MergeOption.OverwriteChanges);
            else
                ((DSDirectory)folder).Datasets.Load(MergeOption.OverwriteChanges);
        }

        public static IEnumerable<Report> GetReportsFromDirectory(RPTDirectory folder)
        {
            return folder.Reports.ToList();
        }

        public static void RefreshObjects(IEnumerable<IEntityWithKey> objects)
        {
            Db.Refresh(RefreshMode.StoreWins, objects);
        }

        /// <summary>
        /// Moves the folder's datasets, and those of its subfolders, to the recycle bin, each
        /// remembering its folder, and deletes the folders.
        /// </summary>
        public static void MoveDSFolderToRecycle(DSDirectory folder)
        {
            foreach (DSDirectory child in folder.Children.OfType<DSDirectory>().ToList())
                MoveDSFolderToRecycle(child);
            foreach (Dataset dataset in folder.Datasets.ToList())
                MoveDataset(dataset, RecycleDSDirectory);
            Db.DeleteObject(folder);
            Db.SaveChanges();
        }

        /// <summary>
        /// Moves the folder's reports, and those of its subfolders, to the recycle bin, each
        /// remembering its folder, and deletes the folders with their collection headers.
        /// </summary>
        public static void MoveReportFolderToRecycleBin(RPTDirectory folder)
        {
            foreach (RPTDirectory child in folder.Children.OfType<RPTDirectory>().ToList())
                MoveReportFolderToRecycleBin(child);
            foreach (Report report in folder.Reports.ToList())
            {
                if (report.Type == (long)ReportType.CollectionHeader)
                    DeleteReport(report);
                else
                    MoveReport(report, RecycleRPTDirectory);
            }
            Db.DeleteObject(folder);
            Db.SaveChanges();
        }

        #endregion

        #region Reports

        /// <summary>
        /// Moves a report to a folder; into the recycle bin it remembers the folder it came from.
        /// </summary>
        public static void MoveReport(Report report, RPTDirectory target)
        {
            if (target is RPTRecycleDirectory && !(report.Directory is RPTRecycleDirectory))
                report.OldDirectory = report.Directory.GetFullDirectoryPath();
            report.Directory = target;
            Db.SaveChanges();
        }

        /// <summary>
        /// Deletes a report with its content, and its series list when no other report has it.
        /// </summary>
        public static void DeleteReport(Report report)
        {
            Report_Data data = report.Data;
            Collection collection = report.Collection;
            Db.DeleteObject(report);
            if (data != null && data.Reports.Count == 0)
                Db.DeleteObject(data);
            if (collection != null && collection.Reports.Count == 0)
                Db.DeleteObject(collection);
            Db.SaveChanges();
        }

        /// <summary>
        /// Gives a stored report a new title, in its row and in its stored content.
        /// </summary>
        public static void ChangeReportTitle(long key, string title)
        {
            MTReport report = GetReport(key);
            report.Title = title;
            WriteReport(Db.Reports.First(r => r.ReportID == key), report);
        }

        /// <summary>
        /// The reports whose series show the dataset.
        /// </summary>
        public static IEnumerable<Report> GetReferencedReports(Dataset dataset)
        {
            long id = dataset.DatasetID;
            return Db.Reports.Where(r => r.Collection.DatasetViewStates.Any(v => v.DatasetID == id)).ToList();
        }

        #endregion

        #region Datasets

        /// <summary>
        /// Moves a dataset to a folder; into the recycle bin it remembers the folder it came from.
        /// </summary>
        public static void MoveDataset(Dataset dataset, DSDirectory target)
        {
            if (target is DSRecycleDirectory && !(dataset.Directory is DSRecycleDirectory))
                dataset.OldDirectory = dataset.Directory.GetFullDirectoryPath();
            dataset.Directory = target;
            Db.SaveChanges();
        }

        /// <summary>
        /// Deletes a dataset for good with its channels, points and series (and their notes), and
        /// its readings when no other dataset has them.
        /// </summary>
        public static void DeleteDataset(Dataset dataset)
        {
            foreach (Channel channel in dataset.Channels.ToList())
                Db.DeleteObject(channel);
            foreach (RealTimePoint point in dataset.RealTimePoints.ToList())
                Db.DeleteObject(point);
            foreach (Database.DatasetViewState view in dataset.DatasetViewStates.ToList())
            {
                foreach (Annotation annotation in view.Annotations.ToList())
                    Db.DeleteObject(annotation);
                Db.DeleteObject(view);
            }
            Dataset_Data data = dataset.Data;
            Db.DeleteObject(dataset);
            if (data != null && data.Datasets.Count == 0)
                Db.DeleteObject(data);
            Db.SaveChanges();
        }

        /// <summary>
        /// Deletes every dataset in the recycle bin for good.
        /// </summary>
        public static void EmptyDeletedDatasets()
        {
            foreach (Dataset dataset in RecycleDSDirectory.Datasets.ToList())
                DeleteDataset(dataset);
        }

        /// <summary>
        /// Puts every dataset in the recycle bin back.
        /// </summary>
        public static void RestoreDeletedDatasets()
        {
            RestoreDeletedDatasets(RecycleDSDirectory.Datasets.ToList());
        }

        /// <summary>
        /// Puts the datasets back in the folders they were deleted from, or in the top folder
        /// when that folder is gone.
        /// </summary>
        public static void RestoreDeletedDatasets(IEnumerable<Dataset> datasets)
        {
            foreach (Dataset dataset in datasets.ToList())
            {
                dataset.Directory = FindFolder(DSRoot, dataset.OldDirectory) ?? DSRoot;
                dataset.OldDirectory = null;
            }
            Db.SaveChanges();
        }

        private static DSDirectory FindFolder(DSDirectory top, string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string[] names = path.Split('\\');
            Directory folder = names[0] == top.Name ? top : null;
            for (int i = 1; i < names.Length && folder != null; i++)
                folder = folder.Children.FirstOrDefault(c => c.Name == names[i]);
            return folder as DSDirectory;
        }

        #endregion

        #region Series of reports

        public static ViewStateBase GetDatasetViewState(long key)
        {
            Database.DatasetViewState row = Db.DatasetViewStates.First(v => v.DatasetViewID == key);
            ViewStateBase view = ((ByteBinSerializerHelper)SerializerHelper.DeserializeFromDB(row.Data)).FetchDSVS(0);
            view.DatabaseKey = key;
            return view;
        }

        /// <summary>
        /// Stores a series anew, or over its row when it has one; returns its key.
        /// </summary>
        public static long ImportViewState(ViewStateBase view)
        {
            var bins = new ByteBinSerializerHelper();
            bins.StoreObject(view);
            byte[] data = SerializerHelper.SerializeToDB(bins);
            Database.DatasetViewState row = view.DatabaseKey > 0 ? Db.DatasetViewStates.FirstOrDefault(v => v.DatasetViewID == view.DatabaseKey) : null;
            if (row == null)
            {
                row = Database.DatasetViewState.CreateDatasetViewState(0, view.Title ?? string.Empty, data);
                Db.DatasetViewStates.AddObject(row);
            }
            row.Title = view.Title ?? string.Empty;
            row.Data = data;
            var datasetView = view as Reports.DSViewStates.DatasetViewState;
            if (datasetView != null && datasetView.Dataset != null && datasetView.Dataset.DatabaseKey > 0)
                row.DatasetID = datasetView.Dataset.DatabaseKey;
            Db.SaveChanges();
            return row.DatasetViewID;
        }

        public static DataViewChildrenCollection GetDataViewChildrenCollection(long key)
        {
            Collection row = Db.Collections.First(c => c.CollectionID == key);
            using (var stream = new MemoryStream(row.Data))
            {
                var children = (DataViewChildrenCollection)ChildrenFormatter(new ViewStateRows()).Deserialize(stream);
                children.DatabaseKey = key;
                return children;
            }
        }

        /// <summary>
        /// Stores a report's series list: each series in its own row, linked to the list's row;
        /// returns the list's key.
        /// </summary>
        public static long ImportDataViewChildrenCollection(DataViewChildrenCollection children)
        {
            var rows = new ViewStateRows();
            byte[] data;
            using (var stream = new MemoryStream())
            {
                ChildrenFormatter(rows).Serialize(stream, children);
                data = stream.ToArray();
            }
            Collection row = children.DatabaseKey > 0 ? Db.Collections.FirstOrDefault(c => c.CollectionID == children.DatabaseKey) : null;
            if (row == null)
            {
                row = Collection.CreateCollection(0);
                Db.Collections.AddObject(row);
            }
            row.Data = data;
            row.DatasetViewStates.Clear();
            foreach (long key in rows.Keys)
                row.DatasetViewStates.Add(Db.DatasetViewStates.First(v => v.DatasetViewID == key));
            Db.SaveChanges();
            return row.CollectionID;
        }

        private static BinaryFormatter ChildrenFormatter(ViewStateRows rows)
        {
            var context = new StreamingContext(StreamingContextStates.File, rows);
            var selector = new SurrogateSelector();
            selector.AddSurrogate(typeof(DataViewChildrenCollection), context, new DataViewChildrenCollectionSurrogate());
            return new BinaryFormatter(selector, context);
        }

        /// <summary>
        /// Keeps the series of a list in their own rows while the list is serialized.
        /// </summary>
        private sealed class ViewStateRows : ISerializerDestination
        {
            public readonly List<long> Keys = new List<long>();

            public long StoreObject(ViewStateBase view)
            {
                view.DatabaseKey = ImportViewState(view);
                Keys.Add(view.DatabaseKey);
                return view.DatabaseKey;
            }

            public long StoreObject(IReportModifications report)
            {
                global::MTReports.Report.Put((MTReport)report);
                return ((MTReport)report).DatabaseKey;
            }

            public ViewStateBase FetchDSVS(long id)
            {
                return GetDatasetViewState(id);
            }
        }

        #endregion
    }
}
