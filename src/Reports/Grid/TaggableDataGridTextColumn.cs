/*
 * Extends the DataGrid text column with an integer index and a free object tag for callers to
 * fill.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Reports.Grid
{
    public class TaggableDataGridTextColumn : DataGridTextColumn
    {
        public int Index
        {
            get; set;
        }
        public Object Tag
        {
            get; set;
        }
    }
}
