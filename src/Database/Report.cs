namespace LORRIRIA.Database {
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Report")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Report : EntityObject {
        /// <summary>
        /// Create a new Report object.
        /// </summary>
        /// <param name="reportID">Initial value of the ReportID property.</param>
        /// <param name="collectionID">Initial value of the CollectionID property.</param>
        /// <param name="comment">Initial value of the Comment property.</param>
        /// <param name="created">Initial value of the Created property.</param>
        /// <param name="modified">Initial value of the Modified property.</param>
        /// <param name="createUser">Initial value of the CreateUser property.</param>
        /// <param name="modifiedUser">Initial value of the ModifiedUser property.</param>
        /// <param name="title">Initial value of the Title property.</param>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        /// <param name="dataID">Initial value of the DataID property.</param>
        public static Report CreateReport(long reportID, long collectionID, string comment, long created, long modified, string createUser, string modifiedUser, string title, long directoryID, long type, long dataID) {
            Report report = new Report();
            report.ReportID = reportID;
            report.CollectionID = collectionID;
            report.Comment = comment;
            report.Created = created;
            report.Modified = modified;
            report.CreateUser = createUser;
            report.ModifiedUser = modifiedUser;
            report.Title = title;
            report.DirectoryID = directoryID;
            report.Type = type;
            report.DataID = dataID;
            return report;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 ReportID {
            get {
                return _ReportID;
            }
            set {
                if (_ReportID != value) {
                    this.ReportPropertyChanging(global::StringResolver.A(-1284918140));
                    _ReportID = StructuralObject.SetValidValue(value);
                 this.ReportPropertyChanged(global::StringResolver.A(-1284918140));
                }
            }
        }
        private global::System.Int64 _ReportID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 CollectionID {
            get {
                return _CollectionID;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919139));
                _CollectionID = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284919139));
            }
        }
        private global::System.Int64 _CollectionID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Comment {
            get {
                return _Comment;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284926955));
                _Comment = StructuralObject.SetValidValue(value, false);
             this.ReportPropertyChanged(global::StringResolver.A(-1284926955));
            }
        }
        private global::System.String _Comment;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Created {
            get {
                return _Created;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918123));
                _Created = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918123));
            }
        }
        private global::System.Int64 _Created;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Modified {
            get {
                return _Modified;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918105));
                _Modified = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918105));
            }
        }
        private global::System.Int64 _Modified;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CreateUser {
            get {
                return _CreateUser;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918096));
                _CreateUser = StructuralObject.SetValidValue(value, false);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918096));
            }
        }
        private global::System.String _CreateUser;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ModifiedUser {
            get {
                return _ModifiedUser;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284917945));
                _ModifiedUser = StructuralObject.SetValidValue(value, false);
             this.ReportPropertyChanged(global::StringResolver.A(-1284917945));
            }
        }
        private global::System.String _ModifiedUser;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Title {
            get {
                return _Title;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918463));
                _Title = StructuralObject.SetValidValue(value, false);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918463));
            }
        }
        private global::System.String _Title;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DirectoryID {
            get {
                return _DirectoryID;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918998));
                _DirectoryID = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918998));
            }
        }
        private global::System.Int64 _DirectoryID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Type {
            get {
                return _Type;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284917932));
                _Type = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284917932));
            }
        }
        private global::System.Int64 _Type;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String OldDirectory {
            get {
                return _OldDirectory;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918882));
                _OldDirectory = StructuralObject.SetValidValue(value, true);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918882));
            }
        }
        private global::System.String _OldDirectory;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Signatures {
            get {
                return StructuralObject.GetValidValue(_Signatures);
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284917919));
                _Signatures = StructuralObject.SetValidValue(value, true);
             this.ReportPropertyChanged(global::StringResolver.A(-1284917919));
            }
        }
        private global::System.Byte[] _Signatures;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DataID {
            get {
                return _DataID;
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284918713));
                _DataID = StructuralObject.SetValidValue(value);
             this.ReportPropertyChanged(global::StringResolver.A(-1284918713));
            }
        }
        private global::System.Int64 _DataID;

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_0", "Collection")]
        public Collection Collection {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Collection> CollectionReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "RPTDirectoryReport", "RPTDirectory")]
        public RPTDirectory Directory {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<RPTDirectory> DirectoryReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_01", "Report_Data")]
        public Report_Data Data {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Report_Data> DataReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Report_Data")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Report_Data : EntityObject {
        /// <summary>
        /// Create a new Report_Data object.
        /// </summary>
        /// <param name="index">Initial value of the Index property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static Report_Data CreateReport_Data(global::System.Int64 index, global::System.Byte[] data) {
            Report_Data report_Data = new Report_Data();
            report_Data.Index = index;
            report_Data.Data = data;
            return report_Data;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Index {
            get {
                return _Index;
            }
            set {
                if (_Index != value) {
                    this.ReportPropertyChanging(global::StringResolver.A(-1284918623));
                    _Index = StructuralObject.SetValidValue(value);
                 this.ReportPropertyChanged(global::StringResolver.A(-1284918623));
                }
            }
        }
        private global::System.Int64 _Index;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] Data {
            get {
                return StructuralObject.GetValidValue(_Data);
            }
            set {
                this.ReportPropertyChanging(global::StringResolver.A(-1284919134));
                _Data = StructuralObject.SetValidValue(value, false);
             this.ReportPropertyChanged(global::StringResolver.A(-1284919134));
            }
        }
        private global::System.Byte[] _Data;

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_01", "Report")]
        public EntityCollection<Report> Reports {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTCollectionDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RPTCollectionDirectory : RPTDirectory {
        /// <summary>
        /// Create a new RPTCollectionDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTCollectionDirectory CreateRPTCollectionDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly) {
            RPTCollectionDirectory rPTCollectionDirectory = new RPTCollectionDirectory();
            rPTCollectionDirectory.DirectoryID = directoryID;
            rPTCollectionDirectory.ParentID = parentID;
            rPTCollectionDirectory.Name = name;
            rPTCollectionDirectory.SpecialFolder = specialFolder;
            rPTCollectionDirectory.IsReadOnly = isReadOnly;
            return rPTCollectionDirectory;
        }
    }

}
