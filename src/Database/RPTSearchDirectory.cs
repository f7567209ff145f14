using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace LORRIRIA.Database
{
    /// <summary>
    /// The report folder that holds search results, as DSSearchDirectory does for datasets.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTSearchDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RPTSearchDirectory : RPTDirectory
    {
        public static RPTSearchDirectory CreateRPTSearchDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            RPTSearchDirectory rPTSearchDirectory = new RPTSearchDirectory();
            rPTSearchDirectory.DirectoryID = directoryID;
            rPTSearchDirectory.ParentID = parentID;
            rPTSearchDirectory.Name = name;
            rPTSearchDirectory.SpecialFolder = specialFolder;
            rPTSearchDirectory.IsReadOnly = isReadOnly;
            return rPTSearchDirectory;
        }
    }
}
