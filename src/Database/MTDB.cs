using System.Linq;
using LORRIRIA.Database;

namespace LORRIRIA
{
    /// <summary>
    /// The program's access to its local database.
    /// </summary>
    public static partial class MTDB
    {
        private const string UsageStatisticsPropertyName = "UsageStatistics";

        /// <summary>
        /// The stored usage statistics XML, or null when none is stored.
        /// </summary>
        public static string LoadUsageStatistics()
        {
            using (var db = new MTDBEntities())
            {
                Property property = db.Properties.FirstOrDefault(p => p.PropertyName == UsageStatisticsPropertyName);
                return property == null ? null : property.PropertyValue;
            }
        }

        public static void SaveUsageStatistics(string xml)
        {
            using (var db = new MTDBEntities())
            {
                Property property = db.Properties.FirstOrDefault(p => p.PropertyName == UsageStatisticsPropertyName);
                if (property == null)
                    db.Properties.AddObject(Property.CreateProperty(0, UsageStatisticsPropertyName, xml));
                else
                    property.PropertyValue = xml;
                db.SaveChanges();
            }
        }
    }
}
