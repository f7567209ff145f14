/*
 * Maps the MTDBModel entity DSHiddenRoot as a subtype of DSDirectory, so it carries the inherited
 * Datasets link and Directory values and adds none of its own.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MT.Cloud.Common.Database.Base;
using MT.Cloud.Common.Database.ContextUtilities;
namespace LORRIRIA.Database {
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSHiddenRoot")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DSHiddenRoot : DSDirectory {
        /// <summary>
        /// Builds the subtype directly instead of calling CreateDSDirectory, so the object keeps
        /// the DSHiddenRoot type that EF and the serializer use to pick the right entity.
        /// </summary>
        public static DSHiddenRoot CreateDSHiddenRoot(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly) {
            DSHiddenRoot dSHiddenRoot = new DSHiddenRoot();
            dSHiddenRoot.DirectoryID = directoryID;
            dSHiddenRoot.ParentID = parentID;
            dSHiddenRoot.Name = name;
            dSHiddenRoot.SpecialFolder = specialFolder;
            dSHiddenRoot.IsReadOnly = isReadOnly;
            return dSHiddenRoot;
        }
    }
}
