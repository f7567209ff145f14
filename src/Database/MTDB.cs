using System;
using System.Collections;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Exporters;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    /// <summary>
    /// The program's access to its local database, through one context kept for the program's
    /// life so that the entities it hands out can load their relations.
    /// </summary>
    public static partial class MTDB
    {
        private const string UsageStatisticsPropertyName = "UsageStatistics";

        private static MTDBEntities _db;

        private static MTDBEntities Db
        {
            get { return _db ?? (_db = OpenStore()); }
        }

        /// <summary>
        /// The root folder of the reports.
        /// </summary>
        public static RPTDirectory RPTRoot
        {
            get { return Db.Directories.OfType<RPTRootDirectory>().First(); }
        }

        /// <summary>
        /// Adds a report to a folder; returns its key.
        /// </summary>
        public static long ImportReport(MTReport report, RPTDirectory folder)
        {
            var row = Report.CreateReport(0, 0, report.Comment, 0, 0, report.CreationUser, report.LastModifiedUser, report.Title, folder.DirectoryID, (long)report.Type, 0);
            row.Data = Report_Data.CreateReport_Data(0, new byte[0]);
            Db.Reports.AddObject(row);
            WriteReport(row, report);
            return row.ReportID;
        }

        /// <summary>
        /// Writes a stored report's properties and content anew; returns its key.
        /// </summary>
        public static long UpdateReport(MTReport report)
        {
            WriteReport(Db.Reports.First(r => r.ReportID == report.DatabaseKey), report);
            return report.DatabaseKey;
        }

        private static void WriteReport(Report row, MTReport report)
        {
            row.Title = report.Title;
            row.Comment = report.Comment;
            row.Created = report.CreatedDate.ToUniversalTime().ToBinary();
            row.Modified = report.ModifiedDate.ToUniversalTime().ToBinary();
            row.CreateUser = report.CreationUser;
            row.ModifiedUser = report.LastModifiedUser;
            row.Type = (long)report.Type;
            row.Signatures = report.SignedUser == null ? null : report.SignedUser.Serialize();
            var bins = new ByteBinSerializerHelper();
            bins.StoreObject(report);
            row.Data.Data = SerializerHelper.SerializeToDB(bins);
            // The series also get rows of their own, through the series list store, so that the
            // reports using a dataset can be found.
            global::MTReports.Children.Put(report.Children);
            row.Collection = Db.Collections.First(c => c.CollectionID == report.Children.DatabaseKey);
            Db.SaveChanges();
        }

        public static MTReport GetReport(long key)
        {
            Report row = Db.Reports.First(r => r.ReportID == key);
            var report = ((ByteBinSerializerHelper)SerializerHelper.DeserializeFromDB(row.Data.Data)).FetchReportByKey(0);
            report.DatabaseKey = key;
            report.IsInCollectionFile = false;
            report.LastSaveDestination = SaveDestination.Database;
            return report;
        }

        /// <summary>
        /// Stores a dataset in a folder; returns its key.
        /// </summary>
        public static long ImportDataset(VelleNix.Dataset dataset, DSDirectory folder)
        {
            VelleNix.Device device = dataset.Device;
            DateTime end = dataset.Readings.Count > 0 ? dataset.Time[dataset.Readings.Count - 1] : dataset.StartTime;
            var row = Dataset.CreateDataset(0, TimeZoneInfo.Local.Id, dataset.Readings.Count, folder.DirectoryID,
                dataset.StartTime.ToUniversalTime().ToBinary(), end.ToUniversalTime().ToBinary(), device.ModelInformation.Model.ToString(),
                device.SerialNumber, device.ID, device.CalibrationDate.ToUniversalTime().ToBinary(), dataset.ReadingRate.Seconds,
                device.TriggerCount, dataset.IsRealtime, 0);
            row.DownloadTime = DateTime.UtcNow.ToBinary();
            row.Data = Dataset_Data.CreateDataset_Data(0, SerializerHelper.SerializeToDB(dataset));
            Db.Datasets.AddObject(row);
            Db.SaveChanges();
            dataset.DatabaseKey = row.DatasetID;
            return row.DatasetID;
        }

        /// <summary>
        /// Stores the dataset files dropped on a dataset folder, and those in the dropped folders,
        /// adding each file's result to the list and keeping its status as it is stored.
        /// </summary>
        public static void ImportDatasetFiles(ExplorerDragImportEventArgs e, IList results)
        {
            DSDirectory folder = Db.Directories.OfType<DSDirectory>().First(d => d.DirectoryID == e.DestinationFolderID);
            foreach (string file in e.Files.Concat(e.Folders.SelectMany(f => System.IO.Directory.GetFiles(f, "*", System.IO.SearchOption.AllDirectories))))
            {
                var result = new ImportResult(file, string.Format(Properties.Resources.SavingFormat, file));
                results.Add(result);
                try
                {
                    ImportDataset(PocketPCXML.DeserializeToDataset(file), folder);
                    result.Status = string.Format(Properties.Resources.SuccessfullySavedFormat, result.FileName);
                }
                catch (Exception ex)
                {
                    result.Status = string.Format(Properties.Resources.ErrorOccurredWhileSavingFormat, ex.GetInnerMessage());
                }
            }
        }

        /// <summary>
        /// The dataset folder with the given full path, or null.
        /// </summary>
        public static DSDirectory FindDSFolder(string path)
        {
            return Db.Directories.OfType<DSDirectory>().ToList().FirstOrDefault(d => d.GetFullDirectoryPath() == path);
        }

        /// <summary>
        /// The readings of a stored dataset.
        /// </summary>
        public static VelleNix.Dataset GetDataset(Dataset row)
        {
            if (!row.DataReference.IsLoaded)
                row.DataReference.Load();
            var dataset = (VelleNix.Dataset)SerializerHelper.DeserializeFromDB(row.Data.Data);
            dataset.DatabaseKey = row.DatasetID;
            return dataset;
        }

        /// <summary>
        /// Loads a stored report's series rows.
        /// </summary>
        public static void LoadDatasetViewStates(Report row)
        {
            if (!row.CollectionReference.IsLoaded)
                row.CollectionReference.Load();
            if (!row.Collection.DatasetViewStates.IsLoaded)
                row.Collection.DatasetViewStates.Load();
        }

        /// <summary>
        /// The stored usage statistics XML, or null when none is stored.
        /// </summary>
        public static string LoadUsageStatistics()
        {
            Property property = Db.Properties.FirstOrDefault(p => p.PropertyName == UsageStatisticsPropertyName);
            return property == null ? null : property.PropertyValue;
        }

        public static void SaveUsageStatistics(string xml)
        {
            Property property = Db.Properties.FirstOrDefault(p => p.PropertyName == UsageStatisticsPropertyName);
            if (property == null)
                Db.Properties.AddObject(Property.CreateProperty(0, UsageStatisticsPropertyName, xml));
            else
                property.PropertyValue = xml;
            Db.SaveChanges();
        }
    }
}
