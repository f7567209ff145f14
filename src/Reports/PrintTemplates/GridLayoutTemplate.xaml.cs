using System.Windows.Controls;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GridLayoutTemplate.xaml
    /// </summary>
    public partial class GridLayoutTemplate : UserControl
    {
        /// <summary>
        /// Unlike the print templates, this one does no signature or data-context handling.
        /// </summary>
        public GridLayoutTemplate()
        {
            InitializeComponent();
        }
    }
}
