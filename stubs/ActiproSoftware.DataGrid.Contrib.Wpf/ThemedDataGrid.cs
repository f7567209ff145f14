// Stand-in for the suite's themed data grid: the WPF DataGrid, drawn as WPF draws it.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.DataGrid
{
    public class ThemedDataGrid : System.Windows.Controls.DataGrid
    {
    }
}

namespace ActiproSoftware.Windows.Controls
{
    // The program imports this namespace and uses nothing from it.
    internal static class Namespace
    {
    }
}
