/*
 * Code-behind for the value-line grid, whose collection view shows only ValueLine items that are
 * visible.
 */
namespace LORRIRIA.Reports.Graph
{
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for ValueLineGrid.xaml
    /// </summary>
    public partial class ValueLineGrid : UserControl
    {
        public ValueLineGrid()
        {
            InitializeComponent();
        }

        private void ValueLinesSource_Filter(object sender, FilterEventArgs e)
        {
            ValueLine line = e.Item as ValueLine;
            // Items that are not ValueLine are rejected, as are lines whose IsVisible is false.
            e.Accepted = line != null && line.IsVisible;
        }
    }
}
