/*
 * Splits one page range between two grid paginators built from the same model, size and margin:
 * the datasets grid takes the first pages and the statistics grid the rest, with
 * FirstPageWithStatistics as the boundary that both PageCount and GetPage use.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Pages a statistics report: the datasets grid first, when DatasetsVisibility is Visible, then
    /// the statistics grid, when StatisticsVisibility is Visible; each part is paged like a grid.
    /// </summary>
    public class MTStatisticsPaginator : DocumentPaginator
    {
        private readonly GridPaginator<DatasetSummaryVM> _datasets;
        private readonly GridPaginator<StatisticsGridRow> _statistics;

        public MTStatisticsPaginator(MTStatisticsPrintViewModel model, Size pageSize, Thickness margin)
        {
            Model = model;
            // Both parts get the same page size and margin, so their pages match when printed one
            // after another.
            _datasets = new GridPaginator<DatasetSummaryVM>(model.DatasetGridSources, pageSize, margin);
            _statistics = new GridPaginator<StatisticsGridRow>(model.StatisticsGridSources, pageSize, margin);
        }

        /// <summary>
        /// Prints both grids of the report: its series and its statistics over the visible series.
        /// </summary>
        public MTStatisticsPaginator(MTStatisticsView report, Size pageSize, Thickness margin)
            : this(CreateModel(report), pageSize, margin)
        {
        }

        public MTStatisticsPrintViewModel Model { get; private set; }

        /// <summary>
        /// The index of the first statistics page, which is the number of datasets pages.
        /// </summary>
        public int FirstPageWithStatistics
        {
            get { return Model.DatasetsVisibility == Visibility.Visible ? _datasets.PageCount : 0; }
        }

        public override int PageCount
        {
            // With 3 datasets pages and 5 statistics pages, both visible, this gives 3 + 5 = 8;
            // with the datasets hidden it gives 0 + 5 = 5.
            get { return FirstPageWithStatistics + (Model.StatisticsVisibility == Visibility.Visible ? _statistics.PageCount : 0); }
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override Size PageSize
        {
            // Both grids are kept at one size by the setter, so the datasets grid's size stands
            // for both.
            get { return _datasets.PageSize; }
            set { _datasets.PageSize = _statistics.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            int first = FirstPageWithStatistics;
            // With 3 datasets pages, page 4 is statistics page 4 - 3 = 1; with the datasets hidden
            // the boundary is 0 and every page goes to the statistics grid.
            return pageNumber < first ? _datasets.GetPage(pageNumber) : _statistics.GetPage(pageNumber - first);
        }

        /// <summary>
        /// Builds the model with both parts visible: one datasets row per child of the report, and
        /// the statistics columns and rows taken from a StatsGridPrintSource over the report.
        /// </summary>
        private static MTStatisticsPrintViewModel CreateModel(MTStatisticsView report)
        {
            var statistics = new StatsGridPrintSource(report);
            return new MTStatisticsPrintViewModel(report)
            {
                DatasetsVisibility = Visibility.Visible,
                StatisticsVisibility = Visibility.Visible,
                DatasetGridSources = new GridDataSource<DatasetSummaryVM>
                {
                    Properties = DatasetSummaryVM.Columns,
                    ReoccurringProperties = DatasetSummaryVM.ReoccurringColumns,
                    DataObject = report.Children.Select(a => new DatasetSummaryVM(a)).ToList()
                },
                StatisticsGridSources = new GridDataSource<StatisticsGridRow>
                {
                    Properties = statistics.Properties,
                    ReoccurringProperties = statistics.ReoccurringProperties,
                    DataObject = statistics.DataObject
                }
            };
        }
    }
}
