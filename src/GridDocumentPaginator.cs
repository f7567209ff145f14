/*
 * Adapts a grid paginator to the WPF document paginator contract by forwarding page retrieval,
 * page size, source and count validity to it.
 */
using System.Windows;
using System.Windows.Documents;
using LORRIRIA.Printing;

/// <summary>
/// Exposes a grid paginator as a document paginator, paging horizontally.
/// </summary>
internal sealed class GridDocumentPaginator<T> : DocumentPaginator
{
  private GridPaginator<T> _gridPaginator;

  public GridDocumentPaginator(GridPaginator<T> gridPaginator)
  {
    _gridPaginator = gridPaginator;
  }

  public override DocumentPage GetPage(int pageNumber)
  {
    return _gridPaginator.GetPage(pageNumber);
  }

  public override bool IsPageCountValid
  {
    get { return _gridPaginator.IsPageCountValid; }
  }

  public override int PageCount
  {
    // Only the horizontal page count is reported, so callers request pages 0 through that count
    // minus one.
    get { return _gridPaginator.PageCountHorizontal; }
  }

  public override Size PageSize
  {
    get { return _gridPaginator.PageSize; }
    set { _gridPaginator.PageSize = value; }
  }

  public override IDocumentPaginatorSource Source
  {
    get { return _gridPaginator.Source; }
  }
}
