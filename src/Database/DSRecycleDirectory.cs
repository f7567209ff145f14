/*
 * Maps the MTDBModel entity DSRecycleDirectory, one of the DSDirectory subtypes named in
 * DSDirectory's KnownType list, and adds no members of its own.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MT.Cloud.Common.Database.Base;
using MT.Cloud.Common.Database.ContextUtilities;
namespace LORRIRIA.Database {
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSRecycleDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DSRecycleDirectory : DSDirectory {
        /// <summary>
        /// Takes the same five values as the other directory factories; the object is only built,
        /// not attached to any context, so nothing is saved until a caller adds it.
        /// </summary>
        public static DSRecycleDirectory CreateDSRecycleDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly) {
            DSRecycleDirectory dSRecycleDirectory = new DSRecycleDirectory();
            dSRecycleDirectory.DirectoryID = directoryID;
            dSRecycleDirectory.ParentID = parentID;
            dSRecycleDirectory.Name = name;
            dSRecycleDirectory.SpecialFolder = specialFolder;
            dSRecycleDirectory.IsReadOnly = isReadOnly;
            return dSRecycleDirectory;
        }
    }
}
