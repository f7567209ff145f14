using System.Collections.ObjectModel;
using LORRIRIA;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;

/// <summary>
/// The program's open reports and report collections: reports are fetched from and put to the
/// database through a cache, like the series stores.
/// </summary>
internal static class MTReports
{
    public static readonly ReportStore Report = new ReportStore();

    /// <summary>
    /// The reports' series lists and series, kept in their own database rows.
    /// </summary>
    public static readonly DataViewChildrenStore Children = new DataViewChildrenStore();
    public static readonly ViewStateStore ViewStates = new ViewStateStore();

    /// <summary>
    /// The report collections opened from files.
    /// </summary>
    public static readonly ObservableCollection<MTReportCollection> OpenCollections = new ObservableCollection<MTReportCollection>();

    internal sealed class ReportStore : DataFetcherStore<MTReport>
    {
        protected override MTReport GetItemFromDatabase(long key)
        {
            return MTDB.GetReport(key);
        }

        protected override long PutItemToDatabase(MTReport report)
        {
            return MTDB.UpdateReport(report);
        }
    }
}
