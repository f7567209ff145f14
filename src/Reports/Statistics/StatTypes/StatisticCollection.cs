using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The statistics of a report, or the defaults new reports start with.
    /// </summary>
    [Serializable]
    public class StatisticCollection : ObservableCollection<Statistic>
    {
        public StatisticCollection()
        {
        }

        public StatisticCollection(IEnumerable<Statistic> statistics) : base(statistics)
        {
        }

        /// <summary>
        /// A collection of clones, so that changing it or its statistics leaves this one alone.
        /// </summary>
        public StatisticCollection DeepCopy()
        {
            return new StatisticCollection(this.Select(a => (Statistic)a.Clone()));
        }
    }
}
