using System.Windows.Controls;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// The cell the grid report's cells presenter makes for each column.
    /// </summary>
    public class MelbeMexGridCell : DataGridCell
    {
    }
}
