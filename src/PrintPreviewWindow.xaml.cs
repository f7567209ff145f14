/*
 * Shows a print preview window for a view model: the constructor binds the window to the model and
 * gives the model's document to the viewer, and the close command closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LORRIRIA.Printing;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        #region Fields

        private PrintPreviewViewModel _model;

        #endregion

        #region Constructor

        public PrintPreviewWindow(PrintPreviewViewModel model)
        {
            // InitializeComponent must run first so that dViewer exists before its document is
            // assigned.
            this.InitializeComponent();

            _model = model;
            this.DataContext = _model;
            dViewer.Document = _model.Document;
        }

        #endregion


        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Window win = sender as Window;
            win.Close();
        }
    }
}
