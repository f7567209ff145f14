using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Rows to print as a grid: the columns split across pages (Properties), the columns repeated
    /// on every page (ReoccurringProperties) and the rows (DataObject).
    /// </summary>
    public interface IGridPrintSource<T>
    {
        ReadOnlyCollection<PropertyDescription> Properties { get; }
        ReadOnlyCollection<PropertyDescription> ReoccurringProperties { get; }
        IList<T> DataObject { get; }
    }

    /// <summary>
    /// A grid print source whose columns and rows are set by its owner.
    /// </summary>
    public class GridDataSource<T> : IGridPrintSource<T>
    {
        public GridDataSource()
        {
            Properties = ReoccurringProperties = new ReadOnlyCollection<PropertyDescription>(new PropertyDescription[0]);
            DataObject = new List<T>();
        }

        public ReadOnlyCollection<PropertyDescription> Properties { get; set; }
        public ReadOnlyCollection<PropertyDescription> ReoccurringProperties { get; set; }
        public IList<T> DataObject { get; set; }
    }
}
