/*
 * Wraps a Statistic in a view model that shows up as the statistic's name wherever it is turned
 * into text.
 */
using VelleNix.Units;
using MTControls.ViewModels;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Windows;


namespace LORRIRIA.Reports.Statistics {
    public class StatisticVM : ViewModelBase<Statistic> {
        public StatisticVM(Statistic item) : base(item) { }

        public override string ToString() { return Item.Name; }
    }
}
