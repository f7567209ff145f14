// Stand-in for the client of the web service that receives usage statistics. The service cannot be
// reached from here, so the client keeps what it is handed: no host, no address, nothing is sent.
using System.Collections.Generic;

namespace UsageStatisticsService
{
    public class UsageStatisticsClient
    {
        private static readonly List<string> _submitted = new List<string>();

        public void Submit(string usageStatisticsXml)
        {
            lock (_submitted)
                _submitted.Add(usageStatisticsXml);
        }
    }
}
