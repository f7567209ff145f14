using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LORRIRIA.Database
{
    #region Entities
    

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(RPTRecycleDirectory))]
    [KnownType(typeof(RPTHiddenRoot))]
    [KnownType(typeof(RPTSearchDirectory))]
    [KnownType(typeof(RPTCollectionDirectory))]
    [KnownType(typeof(RPTRootDirectory))]
    public class RPTDirectory : Directory
    {
        #region Factory Method
        /// <summary>
        /// Create a new RPTDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTDirectory CreateRPTDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTDirectory rPTDirectory = new RPTDirectory();
            rPTDirectory.DirectoryID = directoryID;
            rPTDirectory.ParentID = parentID;
            rPTDirectory.Name = name;
            rPTDirectory.SpecialFolder = specialFolder;
            rPTDirectory.IsReadOnly = isReadOnly;
            return rPTDirectory;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "RPTDirectoryReport", "Report")]
        public EntityCollection<Report> Reports
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report", value);
                }
            }
        }

        #endregion

    }

    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTHiddenRoot")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RPTHiddenRoot : RPTDirectory
    {
        #region Factory Method
        /// <summary>
        /// Create a new RPTHiddenRoot object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTHiddenRoot CreateRPTHiddenRoot(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTHiddenRoot rPTHiddenRoot = new RPTHiddenRoot();
            rPTHiddenRoot.DirectoryID = directoryID;
            rPTHiddenRoot.ParentID = parentID;
            rPTHiddenRoot.Name = name;
            rPTHiddenRoot.SpecialFolder = specialFolder;
            rPTHiddenRoot.IsReadOnly = isReadOnly;
            return rPTHiddenRoot;
        }
        #endregion

    }

    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTRecycleDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RPTRecycleDirectory : RPTDirectory
    {
        #region Factory Method
        /// <summary>
        /// Create a new RPTRecycleDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTRecycleDirectory CreateRPTRecycleDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTRecycleDirectory rPTRecycleDirectory = new RPTRecycleDirectory();
            rPTRecycleDirectory.DirectoryID = directoryID;
            rPTRecycleDirectory.ParentID = parentID;
            rPTRecycleDirectory.Name = name;
            rPTRecycleDirectory.SpecialFolder = specialFolder;
            rPTRecycleDirectory.IsReadOnly = isReadOnly;
            return rPTRecycleDirectory;
        }
        #endregion

    }

    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTRootDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RPTRootDirectory : RPTDirectory
    {
        #region Factory Method
        /// <summary>
        /// Create a new RPTRootDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTRootDirectory CreateRPTRootDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTRootDirectory rPTRootDirectory = new RPTRootDirectory();
            rPTRootDirectory.DirectoryID = directoryID;
            rPTRootDirectory.ParentID = parentID;
            rPTRootDirectory.Name = name;
            rPTRootDirectory.SpecialFolder = specialFolder;
            rPTRootDirectory.IsReadOnly = isReadOnly;
            return rPTRootDirectory;
        }
        #endregion

    }
    #endregion

    
}
