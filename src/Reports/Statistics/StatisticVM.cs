using VelleNix.Units;
using MTControls.Adapters;
using MTControls.Forms;
using MTControls.ViewModels;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Reports.Utilities;
using System.Windows;


namespace LORRIRIA.Reports.Statistics {
    /// <summary>
    /// Shows the wrapped statistic's name wherever the view-model is turned into text, such as in
    /// list displays.
    /// </summary>
    public class StatisticVM : ViewModelBase<Statistic> {
        public override string ToString() { return Item.Name; }
    }
}
