/*
 * Wraps an MTStatisticsPaginator for preview. Page retrieval, page size and source pass straight
 * through to the wrapped paginator, but the page count it reports is the wrapped paginator's
 * FirstPageWithStatistics value rather than that paginator's own count. PrintHelper.PrintPreview
 * writes statistics paginators through this wrapper.
 */
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    public class MTStatisticsPreviewPaginator : DocumentPaginator
    {
        private MTStatisticsPaginator _paginatorSource;

        public MTStatisticsPreviewPaginator(MTStatisticsPaginator paginator)
        {
            _paginatorSource = paginator;
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/system.windows.documents.documentpaginator.getpage(v=vs.110).aspx
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            return _paginatorSource.GetPage(pageNumber);
        }

        public override bool IsPageCountValid
        {
            get { return _paginatorSource.IsPageCountValid; }
        }

        public override int PageCount
        {
            get
            {
                // The count is taken from FirstPageWithStatistics, so a writer that honours
                // PageCount asks only for pages 0 up to that value minus one, even when the
                // wrapped paginator has more.
                return _paginatorSource.FirstPageWithStatistics;
            }
        }

        public override System.Windows.Size PageSize
        {
            get { return _paginatorSource.PageSize; }
            set { _paginatorSource.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginatorSource.Source; }
        }
    }
}
