using LORRIRIA.Database;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Whether a report folder's reports may be read from the database: only a stored folder's
    /// can; a new or detached one keeps the reports it holds in memory.
    /// </summary>
    public static class ReportLoadGate
    {
        public static bool CanLoadReports(RPTDirectory directory)
        {
            return directory.CanLoadChildren();
        }
    }
}
