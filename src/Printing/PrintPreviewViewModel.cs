using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// What the print preview window shows: the document to preview.
    /// </summary>
    public class PrintPreviewViewModel
    {
        public PrintPreviewViewModel(IDocumentPaginatorSource document)
        {
            Document = document;
        }

        public IDocumentPaginatorSource Document { get; private set; }
    }
}
