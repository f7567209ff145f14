/*
 * Computes a page size from a print ticket and shows a print preview. PrintPreview writes the
 * paginator into an in-memory XPS package, reads the result back as a FixedDocumentSequence and
 * shows it in a modal PrintPreviewWindow. The stream, package and PackageStore registration all
 * last until the dialog closes.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Printing
{
    public static class PrintHelper
    {
        /// <summary>
        /// A missing PageMediaSize is filled from a new PrintDialog's default ticket, which changes
        /// the caller's ticket. Any orientation other than Portrait, including none, swaps the
        /// sides: media of 816 x 1056 in Landscape gives Size(1056, 816). A missing side becomes 0.
        /// </summary>
        public static Size GetPrintSize(PrintTicket printTicket)
        {
            if (printTicket.PageMediaSize == null)
                printTicket.PageMediaSize = new System.Windows.Controls.PrintDialog().PrintTicket.PageMediaSize;
            if (printTicket.PageOrientation == PageOrientation.Portrait)
            {
                return new Size(printTicket.PageMediaSize.Width ?? 0, printTicket.PageMediaSize.Height ?? 0);
            }
            else
            {
                return new Size(printTicket.PageMediaSize.Height ?? 0, printTicket.PageMediaSize.Width ?? 0);
            }
        }

        public static void PrintPreview(Window owner, DocumentPaginator data)
        {
            // ShowDialog blocks inside these using blocks, so the stream and package stay open
            // while the preview reads from them.
            using (MemoryStream memoryStream = new MemoryStream())
            using (Package package = Package.Open(memoryStream, FileMode.Create, FileAccess.ReadWrite))
            {
                // The same string names the package in PackageStore and in the XpsDocument
                // constructor, which is how the document's parts resolve to this package.
                string packageUriString = @"pack://MtSamplePrinting.xps";
                Uri packageUri = new Uri(packageUriString);
                // The XPS document resolves its parts through PackageStore under this URI;
                // registering a URI that is already registered throws, so it is removed again
                // after the viewer closes, or when writing or showing the preview fails.
                PackageStore.AddPackage(packageUri, package);

                try
                {
                    XpsDocument doc = new XpsDocument(package, CompressionOption.Maximum, packageUriString);

                    XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
                    PrintTicket pt = new PrintTicket();
                    // Pages are sized from the paginator's PageSize rather than from any printer's
                    // media.
                    pt.PageMediaSize = new PageMediaSize(data.PageSize.Width, data.PageSize.Height);

                    // Grid paginators are wrapped in GridDocumentPaginator and statistics paginators in
                    // MTStatisticsPreviewPaginator before writing; all others are written as given.
                    if (data is GridPaginator<MelbeMexGridRow>)
                    {
                        writer.Write(new GridDocumentPaginator<MelbeMexGridRow>(data as GridPaginator<MelbeMexGridRow>), pt);
                    }
                    else if (data is MTStatisticsPaginator)
                    {
                        writer.Write(new MTStatisticsPreviewPaginator(data as MTStatisticsPaginator), pt);
                    }
                    else
                    {
                        writer.Write(data, pt);
                    }

                    // The sequence is taken before Close is called on the document.
                    FixedDocumentSequence fds = doc.GetFixedDocumentSequence();

                    doc.Close();

                    // Setting Owner ties the modal preview to the calling window.
                    Window window = new PrintPreviewWindow(new PrintPreviewViewModel(fds)) { Owner = owner };

                    window.ShowDialog();
                }
                finally
                {
                    PackageStore.RemovePackage(packageUri);
                }
            }
        }
    }
}
