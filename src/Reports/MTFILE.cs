using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

/// <summary>
/// The file twin of MTReports: reports kept in files, cached by key; putting one writes it to
/// the file it was last saved to.
/// </summary>
internal static class MTFILE
{
    public static readonly FileReportStore Report = new FileReportStore();

    internal sealed class FileReportStore : DataFetcherStore<MTReport>
    {
        /// <summary>
        /// A file report is found only while it is cached: files have no keys to read by.
        /// </summary>
        protected override MTReport GetItemFromDatabase(long key)
        {
            return null;
        }

        protected override long PutItemToDatabase(MTReport report)
        {
            report.Save(report.LastSaveLocation);
            return report.DatabaseKey;
        }
    }
}
