using System;
using System.IO;

namespace LORRIRIA
{
    /// <summary>
    /// Where the program keeps its data.
    /// </summary>
    public static class Methods
    {
        public static class Enviroment
        {
            /// <summary>
            /// The label's folder in the user's data folder.
            /// </summary>
            public static string DataFolder
            {
                get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PrivateLabel.PrivateLabel.LabelingInformation.DirectoryRelativePath); }
            }

            public static string CurrentDatabaseLog
            {
                get { return Path.Combine(DataFolder, "MTDB.log"); }
            }

            public static class ConfigSettings
            {
                /// <summary>
                /// The entity connection to the local database file, through the store provider
                /// that the application configuration names.
                /// </summary>
                public static string MTDBEntityConnectionString
                {
                    get
                    {
                        return string.Format("metadata=res://*/Database.MTDBModel.csdl|res://*/Database.MTDBModel.ssdl|res://*/Database.MTDBModel.msl;provider=System.Data.SQLite;provider connection string=\"data source={0}\"",
                            Path.Combine(DataFolder, "MTDB.db"));
                    }
                }
            }
        }
    }
}
