using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Shows only a page range of another paginator, renumbering so that page 0 here is the first
    /// page of the range.
    /// </summary>
    public class PageRangeDocumentPaginator : DocumentPaginator
    {
        private int _startIndex;
        private int _endIndex;
        private DocumentPaginator _paginator;

        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            // Set start and end indexes, which are 1-indexed. Subtract 1 so they refer to 0-indexed pagination.
            _startIndex = pageRange.PageFrom - 1;
            // Example: PageFrom 2 and PageTo 5 give indexes 1 to 4; in a 3-page document the end
            // is clamped to 2, so PageCount is 2.
            _endIndex = pageRange.PageTo - 1;

            // Set the document paginator we're decorating. 
            _paginator = paginator;

            // Avoid throwing exceptions when documents are smaller than the indexes given.
            _endIndex = Math.Min(_endIndex, _paginator.PageCount - 1);
        }

        /// <summary>
        /// No range check is made here; any page number is offset and passed straight to the
        /// wrapped paginator.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            // Offset pageNumber by _startIndex.
            // Byt doing so, we get the desired page numbers, in range desired.
            return _paginator.GetPage(pageNumber + _startIndex);
        }

        public override bool IsPageCountValid
        {
            // Reports valid without asking the wrapped paginator.
            get { return true; }
        }

        public override int PageCount
        {
            get
            {
                // Check if there are enough pages in the actual document
                // to support the new page range.
                if (_startIndex > _paginator.PageCount - 1)
                    return 0; // Return no pages available.

                // Subtract startIndex from endIndex to get size,
                // and add 1 to account for the available page.

                // Check if resulting document is empty.
                if (_startIndex > _endIndex)
                    return 0; // Return no pages available.

                return _endIndex - _startIndex + 1;
            }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get
            {
                return _paginator.Source;
            }
        }
    }
}
