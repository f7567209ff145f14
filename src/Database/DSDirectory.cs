/*
 * Maps the MTDBModel entity DSDirectory, a subtype of Directory, for the Entity Framework object
 * layer and for data-contract serialization. The factory fills the values inherited from
 * Directory. The Datasets property keeps no field of its own; it reaches the linked Dataset
 * entities through the relationship manager by association name.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MT.Cloud.Common.Database.Base;
using MT.Cloud.Common.Database.ContextUtilities;
namespace LORRIRIA.Database {
    /// <summary>
    /// The KnownType list lets DataContractSerializer write and read the four listed subclasses
    /// wherever a DSDirectory is declared, and IsReference keeps shared or cyclic entity graphs as
    /// references instead of copies.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(DSHiddenRoot))]
    [KnownTypeAttribute(typeof(DSRootDirectory))]
    [KnownTypeAttribute(typeof(DSSearchDirectory))]
    [KnownTypeAttribute(typeof(DSRecycleDirectory))]
    public class DSDirectory : Directory {
        public static DSDirectory CreateDSDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly) {
            DSDirectory dSDirectory = new DSDirectory();
            dSDirectory.DirectoryID = directoryID;
            dSDirectory.ParentID = parentID;
            dSDirectory.Name = name;
            dSDirectory.SpecialFolder = specialFolder;
            dSDirectory.IsReadOnly = isReadOnly;
            return dSDirectory;
        }
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "DSDirectoryDataset", "Dataset")]
        public EntityCollection<Dataset> Datasets {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset");
            }
            set {
                // Assigning null is ignored, so the existing related collection stays in place.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset", value);
                }
            }
        }
    }
}
