using System.Collections.Generic;
using System.Data;
using LORRIRIA.Database;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// Folder paths and names of the stored folders and datasets.
    /// </summary>
    public static class DatabaseExtensions
    {
        /// <summary>
        /// Whether the folder is a stored row whose relations can be read from the database
        /// (not a new or detached one).
        /// </summary>
        public static bool CanLoadChildren(this Directory directory)
        {
            return directory != null && (directory.EntityState == EntityState.Unchanged || directory.EntityState == EntityState.Modified);
        }

        /// <summary>
        /// The folder's names from its top folder down, separated by '\'; the hidden roots above
        /// the top folders are left out.
        /// </summary>
        public static string GetFullDirectoryPath(this Directory directory)
        {
            var names = new List<string>();
            for (Directory d = directory; d != null && !(d is DSHiddenRoot) && !(d is RPTHiddenRoot); d = d.Parent)
                names.Insert(0, d.Name);
            return string.Join("\\", names);
        }

        /// <summary>
        /// The dataset's device name, serial number and start time, as shown to the user.
        /// </summary>
        public static string GetFullString(this Dataset dataset)
        {
            return string.Format("{0} ({1}) {2}", dataset.User_DeviceID, dataset.Serial, dataset.StartTime.FromUTCBinary());
        }
    }
}
