/*
 * Code-behind for the download dialog window, whose constructor only loads the layout declared in
 * its markup.
 */
using LORRIRIA.Helper_Classes;

using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Interaction logic for CloudDownloadDialog.xaml
    /// </summary>
    public partial class CloudDownloadDialog : MTControls.IconlessWindow
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CloudDownloadDialog()
        {
            // Builds the controls declared in the markup; without this call the window would show
            // no content.
            InitializeComponent();
        }

        #endregion //Constructors
    }
}
