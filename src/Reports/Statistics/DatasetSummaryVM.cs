using System;
using System.Collections.ObjectModel;
using LORRIRIA.Printing;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Statistics
{
    /// <summary>
    /// One row of the datasets list printed with a statistics report: a series' name, the times of
    /// its first and last readings and how many readings it has, taken when the row is made.
    /// </summary>
    public class DatasetSummaryVM
    {
        public DatasetSummaryVM(ViewStateBase view)
        {
            Name = view.Title;
            Readings = view.Time.Count;
            if (Readings > 0)
            {
                FirstReading = view.Time[0];
                LastReading = view.Time[Readings - 1];
            }
        }

        public string Name { get; private set; }
        public DateTime? FirstReading { get; private set; }
        public DateTime? LastReading { get; private set; }
        public int Readings { get; private set; }

        /// <summary>
        /// The printed columns; the name is repeated on every page (see ReoccurringColumns).
        /// </summary>
        public static ReadOnlyCollection<PropertyDescription> Columns
        {
            get
            {
                return Array.AsReadOnly(new[]
                {
                    new PropertyDescription("FirstReading", Properties.Resources.FirstReading, a => (a as DatasetSummaryVM).FirstReading),
                    new PropertyDescription("LastReading", Properties.Resources.LastReading, a => (a as DatasetSummaryVM).LastReading),
                    new PropertyDescription("Readings", Properties.Resources.Readings, a => (a as DatasetSummaryVM).Readings),
                });
            }
        }

        public static ReadOnlyCollection<PropertyDescription> ReoccurringColumns
        {
            get { return Array.AsReadOnly(new[] { new PropertyDescription("Name", Properties.Resources.ChannelName, a => (a as DatasetSummaryVM).Name) }); }
        }
    }
}
