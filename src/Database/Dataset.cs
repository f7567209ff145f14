/*
 * Represents one dataset row of the MTDBModel entity model as an Entity Framework EntityObject,
 * holding scalar columns and links to related directory, channel, view-state, real-time point and
 * data-blob entities. Each scalar property stores its value in a private backing field. Every
 * write is wrapped in ReportPropertyChanging and ReportPropertyChanged so the change tracker of
 * the owning ObjectContext sees it, with optional partial hooks called just before and just after.
 * Navigation properties keep no fields of their own: they go through the RelationshipManager,
 * which finds related entities by the association and role names given in their attributes.
 * CreateDataset builds a detached instance with every non-nullable scalar filled in, ready to be
 * added to a context.
 */
namespace LORRIRIA.Database {
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class Dataset : global::System.Data.Objects.DataClasses.EntityObject {
        /// <summary>
        /// Create a new Dataset object.
        /// </summary>
        /// <param name="datasetID">Initial value of the DatasetID property.</param>
        /// <param name="timeZone">Initial value of the TimeZone property.</param>
        /// <param name="readings">Initial value of the Readings property.</param>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="startTime">Initial value of the StartTime property.</param>
        /// <param name="endTime">Initial value of the EndTime property.</param>
        /// <param name="deviceType">Initial value of the DeviceType property.</param>
        /// <param name="serial">Initial value of the Serial property.</param>
        /// <param name="user_DeviceID">Initial value of the User_DeviceID property.</param>
        /// <param name="last_Cal">Initial value of the Last_Cal property.</param>
        /// <param name="readingRate">Initial value of the ReadingRate property.</param>
        /// <param name="triggers">Initial value of the Triggers property.</param>
        /// <param name="isRealtime">Initial value of the IsRealtime property.</param>
        /// <param name="dataID">Initial value of the DataID property.</param>
        public static Dataset CreateDataset(global::System.Int64 datasetID, global::System.String timeZone, global::System.Int64 readings, global::System.Int64 directoryID, global::System.Int64 startTime, global::System.Int64 endTime, global::System.String deviceType, global::System.String serial, global::System.String user_DeviceID, global::System.Int64 last_Cal, global::System.Double readingRate, global::System.Int64 triggers, global::System.Boolean isRealtime, global::System.Int64 dataID) {
            // Creates a detached instance. Nothing tracks it yet, so the change reports raised by
            // the setters below only matter once the object is added to a context. A null string
            // argument makes its setter throw partway through the sequence, and the partly filled
            // object is never returned.
            Dataset dataset = new Dataset();
            // Goes through the key setter, which does nothing when the value is unchanged. A new
            // instance already holds 0, so with datasetID 0 no hook and no change report fires for
            // the key; any other value runs the full notification sequence.
            dataset.DatasetID = datasetID;
            // TimeZone, DeviceType, Serial and User_DeviceID are non-nullable string columns, so
            // passing null for any of them throws at its assignment. An empty string is accepted.
            dataset.TimeZone = timeZone;
            dataset.Readings = readings;
            dataset.DirectoryID = directoryID;
            // These setters do no range checks, so StartTime, EndTime, Readings, Last_Cal and
            // Triggers accept any Int64, and nothing relates one value to another.
            dataset.StartTime = startTime;
            dataset.EndTime = endTime;
            dataset.DeviceType = deviceType;
            dataset.Serial = serial;
            dataset.User_DeviceID = user_DeviceID;
            dataset.Last_Cal = last_Cal;
            dataset.ReadingRate = readingRate;
            dataset.Triggers = triggers;
            dataset.IsRealtime = isRealtime;
            // OldDirectory and DownloadTime are the only scalars not set here. The factory takes
            // no arguments for them, so they stay null until assigned.
            dataset.DataID = dataID;
            return dataset;
        }
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 DatasetID {
            get {
                return _DatasetID;
            }
            set {
                // Unlike the other scalar setters, the key setter acts only when the value really
                // changes. Assigning the current key again is therefore a no-op rather than a key
                // change reported to the tracker.
                if (_DatasetID != value) {
                    // The Changing hook runs before the tracker is told and before the field is
                    // written. An implementation elsewhere in this partial class can therefore
                    // inspect the new value, or reject it by throwing, while the old value is
                    // still in place.
                    OnDatasetIDChanging(value);
                    ReportPropertyChanging("DatasetID");
                    // For a long, SetValidValue returns the value unchanged. Calling it keeps
                    // every scalar setter on the same write path.
                    _DatasetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // ReportPropertyChanged is raised only after the field write, so listeners and
                    // the tracker read the new value. The Changing and Changed reports must stay
                    // paired around the assignment in this order.
                    ReportPropertyChanged("DatasetID");
                    OnDatasetIDChanged();
                }
            }
        }
        /// <summary>
        /// Backing field for the entity key. It defaults to 0, and that default is what the
        /// equality check in the setter compares against on a fresh instance.
        /// </summary>
        private global::System.Int64 _DatasetID;
        /// <summary>
        /// Partial method declarations. If no other part of the class implements them, C# removes
        /// both the declarations and their calls from the setter.
        /// </summary>
        partial void OnDatasetIDChanging(global::System.Int64 value);
        partial void OnDatasetIDChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String TimeZone {
            get {
                return _TimeZone;
            }
            set {
                // Non-key setters skip the equality check and report a change on every assignment.
                // Writing the same TimeZone again therefore still notifies the change tracker.
                OnTimeZoneChanging(value);
                ReportPropertyChanging("TimeZone");
                // The false flag makes SetValidValue reject null with a ConstraintException, which
                // matches IsNullable=false on the attribute.
                _TimeZone = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("TimeZone");
                OnTimeZoneChanged();
            }
        }
        private global::System.String _TimeZone;
        partial void OnTimeZoneChanging(global::System.String value);
        partial void OnTimeZoneChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 Readings {
            get {
                return _Readings;
            }
            set {
                // Readings is stored as given. A negative or zero count passes through
                // SetValidValue untouched.
                OnReadingsChanging(value);
                ReportPropertyChanging("Readings");
                _Readings = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Readings");
                OnReadingsChanged();
            }
        }
        private global::System.Int64 _Readings;
        partial void OnReadingsChanging(global::System.Int64 value);
        partial void OnReadingsChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 DirectoryID {
            get {
                return _DirectoryID;
            }
            set {
                // Writes only the scalar column. The Directory navigation property further down
                // reaches the related DSDirectory through the DSDirectoryDataset association in
                // the RelationshipManager, not through this field.
                OnDirectoryIDChanging(value);
                ReportPropertyChanging("DirectoryID");
                _DirectoryID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DirectoryID");
                OnDirectoryIDChanged();
            }
        }
        private global::System.Int64 _DirectoryID;
        partial void OnDirectoryIDChanging(global::System.Int64 value);
        partial void OnDirectoryIDChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 StartTime {
            get {
                return _StartTime;
            }
            set {
                // Stored as a raw Int64 with no conversion in either the getter or the setter.
                OnStartTimeChanging(value);
                ReportPropertyChanging("StartTime");
                _StartTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("StartTime");
                OnStartTimeChanged();
            }
        }
        private global::System.Int64 _StartTime;
        partial void OnStartTimeChanging(global::System.Int64 value);
        partial void OnStartTimeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 EndTime {
            get {
                return _EndTime;
            }
            set {
                // Follows the same write sequence as StartTime. No comparison with StartTime
                // happens on assignment.
                OnEndTimeChanging(value);
                ReportPropertyChanging("EndTime");
                _EndTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("EndTime");
                OnEndTimeChanged();
            }
        }
        private global::System.Int64 _EndTime;
        partial void OnEndTimeChanging(global::System.Int64 value);
        partial void OnEndTimeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DeviceType {
            get {
                return _DeviceType;
            }
            set {
                OnDeviceTypeChanging(value);
                ReportPropertyChanging("DeviceType");
                // The false flag makes this a required string, so a null DeviceType throws before
                // the field changes and before ReportPropertyChanged is raised.
                _DeviceType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("DeviceType");
                OnDeviceTypeChanged();
            }
        }
        private global::System.String _DeviceType;
        partial void OnDeviceTypeChanging(global::System.String value);
        partial void OnDeviceTypeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Serial {
            get {
                return _Serial;
            }
            set {
                OnSerialChanging(value);
                ReportPropertyChanging("Serial");
                // Same non-null rule as DeviceType: a null Serial throws inside SetValidValue,
                // after the Changing report has already been raised.
                _Serial = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Serial");
                OnSerialChanged();
            }
        }
        private global::System.String _Serial;
        partial void OnSerialChanging(global::System.String value);
        partial void OnSerialChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String User_DeviceID {
            get {
                return _User_DeviceID;
            }
            set {
                OnUser_DeviceIDChanging(value);
                ReportPropertyChanging("User_DeviceID");
                // Required string as well. Because CreateDataset sets it, a dataset built by the
                // factory cannot carry a null User_DeviceID.
                _User_DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("User_DeviceID");
                OnUser_DeviceIDChanged();
            }
        }
        private global::System.String _User_DeviceID;
        partial void OnUser_DeviceIDChanging(global::System.String value);
        partial void OnUser_DeviceIDChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 Last_Cal {
            get {
                return _Last_Cal;
            }
            set {
                OnLast_CalChanging(value);
                ReportPropertyChanging("Last_Cal");
                // Int64 column stored as given, with the same Changing and Changed reporting as
                // the other long properties.
                _Last_Cal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Last_Cal");
                OnLast_CalChanged();
            }
        }
        private global::System.Int64 _Last_Cal;
        partial void OnLast_CalChanging(global::System.Int64 value);
        partial void OnLast_CalChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Double ReadingRate {
            get {
                return _ReadingRate;
            }
            set {
                OnReadingRateChanging(value);
                ReportPropertyChanging("ReadingRate");
                // SetValidValue for Double returns its argument unchanged, so NaN or infinity is
                // stored exactly as passed.
                _ReadingRate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReadingRate");
                OnReadingRateChanged();
            }
        }
        private global::System.Double _ReadingRate;
        partial void OnReadingRateChanging(global::System.Double value);
        partial void OnReadingRateChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 Triggers {
            get {
                return _Triggers;
            }
            set {
                OnTriggersChanging(value);
                ReportPropertyChanging("Triggers");
                // Int64 column with no bounds check. CreateDataset requires a value for it, even
                // though 0 is accepted.
                _Triggers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Triggers");
                OnTriggersChanged();
            }
        }
        private global::System.Int64 _Triggers;
        partial void OnTriggersChanging(global::System.Int64 value);
        partial void OnTriggersChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String OldDirectory {
            get {
                return _OldDirectory;
            }
            set {
                OnOldDirectoryChanging(value);
                ReportPropertyChanging("OldDirectory");
                // The only string column that may be null. The true flag lets SetValidValue accept
                // null, matching IsNullable=true, and CreateDataset leaves it unset.
                _OldDirectory = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("OldDirectory");
                OnOldDirectoryChanged();
            }
        }
        private global::System.String _OldDirectory;
        partial void OnOldDirectoryChanging(global::System.String value);
        partial void OnOldDirectoryChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Int64> DownloadTime {
            get {
                return _DownloadTime;
            }
            set {
                OnDownloadTimeChanging(value);
                ReportPropertyChanging("DownloadTime");
                // The Nullable<Int64> overload of SetValidValue takes no nullability flag and
                // accepts null. A DownloadTime without a value is therefore a valid state, and it
                // is the state a factory-built instance starts in.
                _DownloadTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DownloadTime");
                OnDownloadTimeChanged();
            }
        }
        private global::System.Nullable<global::System.Int64> _DownloadTime;
        partial void OnDownloadTimeChanging(global::System.Nullable<global::System.Int64> value);
        partial void OnDownloadTimeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Boolean IsRealtime {
            get {
                return _IsRealtime;
            }
            set {
                OnIsRealtimeChanging(value);
                ReportPropertyChanging("IsRealtime");
                // Defaults to false on a new instance, yet CreateDataset still requires an
                // explicit value. As with the other non-key scalars, every assignment is reported.
                _IsRealtime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsRealtime");
                OnIsRealtimeChanged();
            }
        }
        private global::System.Boolean _IsRealtime;
        partial void OnIsRealtimeChanging(global::System.Boolean value);
        partial void OnIsRealtimeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int64 DataID {
            get {
                return _DataID;
            }
            set {
                OnDataIDChanging(value);
                ReportPropertyChanging("DataID");
                // Writes only the scalar DataID. The Data navigation property below reaches the
                // related Dataset_Data through the FK_Dataset_0 association instead.
                _DataID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DataID");
                OnDataIDChanged();
            }
        }
        private global::System.Int64 _DataID;
        partial void OnDataIDChanging(global::System.Int64 value);
        partial void OnDataIDChanged();

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_DatasetViewState_0", "DatasetViewState")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<DatasetViewState> DatasetViewStates {
            get {
                // Each read asks the RelationshipManager for the related end named by the
                // FK_DatasetViewState_0 association and DatasetViewState role. Adding members to,
                // or removing them from, the returned collection changes the relationship that the
                // context saves.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DatasetViewState>("MTDBModel.FK_DatasetViewState_0", "DatasetViewState");
            }
            set {
                // A null assignment is ignored and leaves the current collection in place. A
                // non-null collection is handed to InitializeRelatedCollection, which attaches an
                // existing collection, for example one produced by deserialization, to this
                // entity.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DatasetViewState>("MTDBModel.FK_DatasetViewState_0", "DatasetViewState", value);
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Channel_0", "Channel")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<Channel> Channels {
            get {
                // Uses the FK_Channel_0 association. The EntityCollection type makes this the many
                // side, so one dataset can own several Channel entities.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Channel>("MTDBModel.FK_Channel_0", "Channel");
            }
            set {
                // Same null rule as the other collection setters: null changes nothing, and a
                // non-null collection is attached through InitializeRelatedCollection.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Channel>("MTDBModel.FK_Channel_0", "Channel", value);
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "DSDirectoryDataset", "DSDirectory")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public DSDirectory Directory {
            get {
                // Directory and DirectoryReference reach the same EntityReference through
                // identical association and role strings. If either string is edited, both
                // properties must change together.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory").Value;
            }
            // Writes EntityReference.Value, which replaces the related directory. Unlike the
            // collection setters, null is not ignored here: it clears the link.
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(), global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<DSDirectory> DirectoryReference {
            get {
                // Exposes the EntityReference itself so callers can use members such as Load or
                // IsLoaded on the directory link. Browsable(false) hides it from property grids.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory");
            }
            set {
                // A null assignment is skipped. A non-null reference is attached through
                // InitializeRelatedReference instead of replacing the related directory.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory", value);
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "RealTimePoint")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<RealTimePoint> RealTimePoints {
            get {
                // Collection end of the FK_RealTimePoints_0 association, read through the
                // RelationshipManager in the same way as Channels and DatasetViewStates.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<RealTimePoint>("MTDBModel.FK_RealTimePoints_0", "RealTimePoint");
            }
            set {
                // Null leaves the existing RealTimePoint collection untouched.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<RealTimePoint>("MTDBModel.FK_RealTimePoints_0", "RealTimePoint", value);
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset_Data")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Dataset_Data Data {
            get {
                // Single end of FK_Dataset_0. Its opposite end is the Datasets collection on
                // Dataset_Data, so several datasets can point at the same data row. The
                // association name must match exactly in both classes.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data").Value;
            }
            // Replaces the related Dataset_Data through EntityReference.Value. Assigning null
            // removes the link.
            set {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(), global::System.ComponentModel.Browsable(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<Dataset_Data> DataReference {
            get {
                // Raw EntityReference for the data row, reached through the same association and
                // role strings as the Data property.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data");
            }
            set {
                // Null is ignored. A non-null reference is attached through
                // InitializeRelatedReference.
                if ((value != null)) {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data", value);
                }
            }
        }

        #endregion

    }
}
