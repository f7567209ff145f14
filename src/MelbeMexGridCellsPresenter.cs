using System.Windows;
using System.Windows.Controls.Primitives;
using LORRIRIA.Reports.Grid;

/// <summary>
/// Cells presenter that creates custom data grid cells.
/// </summary>
internal sealed class MelbeMexGridCellsPresenter : DataGridCellsPresenter
{
  /// <summary>
  /// Each generated cell is an MelbeMexGridCell instead of the default cell type.
  /// </summary>
  protected override DependencyObject GetContainerForItemOverride()
  {
    return new MelbeMexGridCell();
  }
}
