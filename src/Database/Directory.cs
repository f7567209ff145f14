namespace LORRIRIA.Database {
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Directory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(RPTDirectory))]
    [KnownType(typeof(DSDirectory))]
    public abstract class Directory : EntityObject {
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long DirectoryID {
            get {
                return _DirectoryID;
            }
            set {
                if (_DirectoryID != value) {
                    ReportPropertyChanging("DirectoryID");
                    _DirectoryID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("DirectoryID");
                }
            }
        }
        private long _DirectoryID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long ParentID {
            get {
                return _ParentID;
            }
            set {
                ReportPropertyChanging("ParentID");
                _ParentID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ParentID");
            }
        }
        private long _ParentID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name {
            get {
                return _Name;
            }
            set {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private string _Name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long SpecialFolder {
            get {
                return _SpecialFolder;
            }
            set {
                ReportPropertyChanging("SpecialFolder");
                _SpecialFolder = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SpecialFolder");
            }
        }
        private long _SpecialFolder;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool IsReadOnly {
            get {
                return _IsReadOnly;
            }
            set {
                ReportPropertyChanging("IsReadOnly");
                _IsReadOnly = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsReadOnly");
            }
        }
        private bool _IsReadOnly;

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Directory_0", "Directory1")]
        public EntityCollection<Directory> Children {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Directory_0", "Directory")]
        public Directory Parent {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Directory> ParentReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSRootDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DSRootDirectory : DSDirectory {
        #region Factory Methods
    
        /// <summary>
        /// Create a new DSRootDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static DSRootDirectory CreateDSRootDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly) {
            DSRootDirectory dSRootDirectory = new DSRootDirectory();
            dSRootDirectory.DirectoryID = directoryID;
            dSRootDirectory.ParentID = parentID;
            dSRootDirectory.Name = name;
            dSRootDirectory.SpecialFolder = specialFolder;
            dSRootDirectory.IsReadOnly = isReadOnly;
            return dSRootDirectory;
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSSearchDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DSSearchDirectory : DSDirectory {
        #region Factory Methods
        /// <summary>
        /// Create a new DSSearchDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static DSSearchDirectory CreateDSSearchDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly) {
            DSSearchDirectory dSSearchDirectory = new DSSearchDirectory();
            dSSearchDirectory.DirectoryID = directoryID;
            dSSearchDirectory.ParentID = parentID;
            dSSearchDirectory.Name = name;
            dSSearchDirectory.SpecialFolder = specialFolder;
            dSSearchDirectory.IsReadOnly = isReadOnly;
            return dSSearchDirectory;
        }

        #endregion
    }

    #endregion
}
