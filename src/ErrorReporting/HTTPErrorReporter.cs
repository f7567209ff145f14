using UsageStatisticsService;

namespace LORRIRIA.ErrorReporting
{
    /// <summary>
    /// Hands reports to the maker's web service.
    /// </summary>
    public static class HTTPErrorReporter
    {
        public static void SubmitUsageStatistics(string usageStatisticsXml)
        {
            new UsageStatisticsClient().Submit(usageStatisticsXml);
        }
    }
}
