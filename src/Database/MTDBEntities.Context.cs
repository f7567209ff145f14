using System.Data.Objects;
using System.Data.EntityClient;

namespace LORRIRIA.Database {
    /// <summary>
    /// There are no comments for MTDBEntities in the schema.
    /// </summary>
    public partial class MTDBEntities : ObjectContext {
        /// <summary>
        /// Initializes a new MTDBEntities object using the configured entity connection string.
        /// </summary>
        public MTDBEntities() : 
                base(Methods.Enviroment.ConfigSettings.MTDBEntityConnectionString, "MTDBEntities")
		{
            // Lazy loading is switched on so that navigation properties of loaded entities are
            // fetched from the database on first access; code that reads related records without
            // an explicit Include relies on this, and turning it off would leave those references
            // null or their collections empty.
            this.ContextOptions.LazyLoadingEnabled = true;
            // LogFilename is set after the base constructor has opened the context, so the log
            // path comes from the current environment at the moment each context is created, not
            // once for the whole application.
            LogFilename = Methods.Enviroment.CurrentDatabaseLog;
        }

        /// <summary>
        /// Initialize a new MTDBEntities object.
        /// </summary>
        public MTDBEntities(string connectionString) : 
                base(connectionString, "MTDBEntities")
		{
            // Every constructor applies the same lazy-loading and log settings, so a context
            // behaves alike whichever overload built it; a new overload must repeat both steps.
            this.ContextOptions.LazyLoadingEnabled = true;
            // The log path here does not depend on the connection string passed in, so contexts
            // aimed at different databases still share one log file.
            LogFilename = Methods.Enviroment.CurrentDatabaseLog;
        }

        /// <summary>
        /// Initialize a new MTDBEntities object.
        /// </summary>
        public MTDBEntities(EntityConnection connection) : 
                base(connection, "MTDBEntities")
		{
            // A context built on an existing EntityConnection shares that connection, so the
            // caller must keep it valid for the life of the context.
            this.ContextOptions.LazyLoadingEnabled = true;
            LogFilename = Methods.Enviroment.CurrentDatabaseLog;
        }
        #region ObjectSet Properties

        /// <summary>
        /// There are no comments for Collections in the schema.
        /// </summary>
        public ObjectSet<Collection> Collections
        {
            get
            {
                // The set is created on first access and cached for the life of this context, so
                // repeated reads of the property return the same ObjectSet instance.
                if ((_Collections == null))
                {
                    // The string must match the entity set name in the conceptual model exactly; a
                    // mismatch fails at run time, not at compile time.
                    _Collections = CreateObjectSet<Collection>("Collections");
                }
                return _Collections;
            }
        }
        /// <summary>
        /// Remains null until the Collections property is first read.
        /// </summary>
        private ObjectSet<Collection> _Collections;

        /// <summary>
        /// There are no comments for DatasetViewStates in the schema.
        /// </summary>
        public ObjectSet<DatasetViewState> DatasetViewStates
        {
            get
            {
                if ((_DatasetViewStates == null))
                {
                    _DatasetViewStates = CreateObjectSet<DatasetViewState>("DatasetViewStates");
                }
                return _DatasetViewStates;
            }
        }
        private ObjectSet<DatasetViewState> _DatasetViewStates;

        /// <summary>
        /// There are no comments for Reports in the schema.
        /// </summary>
        public ObjectSet<Report> Reports
        {
            get
            {
                if ((_Reports == null))
                {
                    // The caching check has no lock, so two threads reading the property at once
                    // can each create a set; a context should be used from one thread only.
                    _Reports = CreateObjectSet<Report>("Reports");
                }
                return _Reports;
            }
        }
        private ObjectSet<Report> _Reports;

        /// <summary>
        /// There are no comments for Directories in the schema.
        /// </summary>
        public ObjectSet<Directory> Directories
        {
            get
            {
                if ((_Directories == null))
                {
                    _Directories = CreateObjectSet<Directory>("Directories");
                }
                return _Directories;
            }
        }
        private ObjectSet<Directory> _Directories;

        /// <summary>
        /// There are no comments for Channels in the schema.
        /// </summary>
        public ObjectSet<Channel> Channels
        {
            get
            {
                if ((_Channels == null))
                {
                    _Channels = CreateObjectSet<Channel>("Channels");
                }
                return _Channels;
            }
        }
        private ObjectSet<Channel> _Channels;

        /// <summary>
        /// There are no comments for Datasets in the schema.
        /// </summary>
        public ObjectSet<Dataset> Datasets
        {
            get
            {
                if ((_Datasets == null))
                {
                    _Datasets = CreateObjectSet<Dataset>("Datasets");
                }
                return _Datasets;
            }
        }
        private ObjectSet<Dataset> _Datasets;

        /// <summary>
        /// There are no comments for RealTimePoints in the schema.
        /// </summary>
        public ObjectSet<RealTimePoint> RealTimePoints
        {
            get
            {
                if ((_RealTimePoints == null))
                {
                    _RealTimePoints = CreateObjectSet<RealTimePoint>("RealTimePoints");
                }
                return _RealTimePoints;
            }
        }
        private ObjectSet<RealTimePoint> _RealTimePoints;

        /// <summary>
        /// There are no comments for Annotations in the schema.
        /// </summary>
        public ObjectSet<Annotation> Annotations
        {
            get
            {
                if ((_Annotations == null))
                {
                    _Annotations = CreateObjectSet<Annotation>("Annotations");
                }
                return _Annotations;
            }
        }
        private ObjectSet<Annotation> _Annotations;

        /// <summary>
        /// There are no comments for Dataset_Data in the schema.
        /// </summary>
        public ObjectSet<Dataset_Data> Dataset_Data
        {
            get
            {
                if ((_Dataset_Data == null))
                {
                    // The entity set name and the property share the name Dataset_Data, and so
                    // does the entity type; the string refers to the set.
                    _Dataset_Data = CreateObjectSet<Dataset_Data>("Dataset_Data");
                }
                return _Dataset_Data;
            }
        }
        private ObjectSet<Dataset_Data> _Dataset_Data;

        /// <summary>
        /// There are no comments for Report_Data in the schema.
        /// </summary>
        public ObjectSet<Report_Data> Report_Data
        {
            get
            {
                if ((_Report_Data == null))
                {
                    _Report_Data = CreateObjectSet<Report_Data>("Report_Data");
                }
                return _Report_Data;
            }
        }
        private ObjectSet<Report_Data> _Report_Data;

        /// <summary>
        /// There are no comments for Properties in the schema.
        /// </summary>
        public ObjectSet<Property> Properties
        {
            get
            {
                if ((_Properties == null))
                {
                    _Properties = CreateObjectSet<Property>("Properties");
                }
                return _Properties;
            }
        }
        private ObjectSet<Property> _Properties;

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Collections EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToCollections(Collection collection)
        {
            // The object is only attached in the Added state; nothing is written until SaveChanges
            // runs, and adding an object that this context already tracks throws.
            base.AddObject("Collections", collection);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the DatasetViewStates EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDatasetViewStates(DatasetViewState datasetViewState)
        {
            base.AddObject("DatasetViewStates", datasetViewState);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Reports EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToReports(Report report)
        {
            base.AddObject("Reports", report);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Directories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDirectories(Directory directory)
        {
            base.AddObject("Directories", directory);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Channels EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToChannels(Channel channel)
        {
            base.AddObject("Channels", channel);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Datasets EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDatasets(Dataset dataset)
        {
            base.AddObject("Datasets", dataset);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the RealTimePoints EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToRealTimePoints(RealTimePoint realTimePoint)
        {
            // Each call adds one point; a large batch of real-time readings stays in the change
            // tracker, in memory, until SaveChanges is called.
            base.AddObject("RealTimePoints", realTimePoint);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Annotations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToAnnotations(Annotation annotation)
        {
            base.AddObject("Annotations", annotation);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Dataset_Data EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDataset_Data(Dataset_Data dataset_Data)
        {
            // Same as the other AddTo methods: the set name string must match the model, and
            // adding through the Dataset_Data property's Add method has the same effect.
            base.AddObject("Dataset_Data", dataset_Data);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Report_Data EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToReport_Data(Report_Data report_Data)
        {
            base.AddObject("Report_Data", report_Data);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Properties EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToProperties(Property property)
        {
            // The Properties set here holds Property entities from the model and is unrelated to
            // .NET reflection properties.
            base.AddObject("Properties", property);
        }

        #endregion
    }
}
