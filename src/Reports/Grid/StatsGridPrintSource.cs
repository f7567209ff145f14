/*
 * Adapts a statistics view for grid printing. The constructor copies the visible rows once from
 * the default collection view over the window's statistics grid, so rows shown or hidden later are
 * not reflected. It builds one printed column per statistic and one repeating column that holds
 * the channel name. The three interface properties then return these prepared lists.
 */
using LORRIRIA.Printing;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace LORRIRIA.Reports.Grid
{
    public class StatsGridPrintSource : IGridPrintSource<StatisticsGridRow>
    {
        private MTStatisticsView _source;
        private IList<StatisticsGridRow> dataObject;
        private ReadOnlyCollection<PropertyDescription> _properties;
        private ReadOnlyCollection<PropertyDescription> _reProperties;
        public StatsGridPrintSource(MTStatisticsView sourceGrid)
        {
            _source = sourceGrid;

            var columns = new List<PropertyDescription>();

            // The window content must be a StatisticsWindow. The default view carries any sorting
            // or filtering applied to the grid's source, so the printed rows follow that order.
            var view = CollectionViewSource.GetDefaultView((this._source.Content as StatisticsWindow).StatGrid.ItemsSource);
            dataObject = view.OfType<StatisticsGridRow>().Where(a => a.Visible).ToList();

            for (int i = 0; i < _source.Statistics.Count; ++i)
            {
                // Copies the loop variable so that each getter lambda captures its own index
                // rather than the final value of i.
                int index = i;
                // The column key is the statistic's unique name wrapped in underscores. The getter
                // looks up the row's stat by that name and yields null when that entry is null.
                PropertyDescription item = new PropertyDescription('_' + _source.Statistics[index].UniqueName + '_',
                     _source.Statistics[index].Name
                     , row => (row as StatisticsGridRow).Stats[_source.Statistics[index].UniqueName]?.Result);
                columns.Add(item);
            }

            var reproperties = new List<PropertyDescription>();
            // The "_0_" key marks the channel-name column, which is printed again as a repeating
            // column.
            reproperties.Add(new PropertyDescription("_0_", LORRIRIA.Properties.Resources.ChannelName, (a) => (a as StatisticsGridRow).Name));


            //Assign our readonly lists in one go:
            _properties = new ReadOnlyCollection<PropertyDescription>(columns);
            _reProperties = new ReadOnlyCollection<PropertyDescription>(reproperties);
        }

        public ReadOnlyCollection<PropertyDescription> Properties => _properties;
        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties => _reProperties;
        public IList<StatisticsGridRow> DataObject => dataObject;
    }
}
