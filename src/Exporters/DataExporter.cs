/*
 * Turns a report into a table through abstract cell, selection and chart operations that each
 * subclass implements for its own format. ExportInternal calls LayOutReadings first, which creates
 * the workbook and fills the description, heading and reading rows. It then formats the time
 * cells, fits the columns and, for a grid report, builds a chart. The calls named for selected
 * cells act on the current selection, so each is preceded by a SelectCellRange call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using Map = System.Tuple<int, int>;

namespace LORRIRIA.Exporters {
    /// <summary>Lays a report out as a table of readings by time; subclasses write it in their own format.</summary>
    public abstract class DataExporter {
        /// <summary>
        /// The flag values are powers of two so styles combine; for example, Bold | Underline is 5.
        /// </summary>
        [Flags]
        public enum FontStyles {
            None = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4
        }

        public enum CellHorizontalAlignment {
            General,
            Left,
            Right,
            Center
        }

        /// <summary>Columns before the series: the reading number and the time.</summary>
        protected const int PredefinedColumns = 2;

        /// <summary>Row 6 names the series, row 7 gives their units and the readings start at row 8.</summary>
        protected const int HeaderRow = 6, UnitRow = 7, FirstDataRow = 8;

        protected DataExporter(MTReport report) {
            Report = report;
        }

        public MTReport Report { get; private set; }

        public abstract void Export();
        public abstract void Save(string filePath);

        /// <summary>
        /// Builds the output with worksheetCount sheets; nameSelector turns a suffix into a sheet
        /// name, and here it prefixes the Value resource.
        /// </summary>
        protected abstract void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector);
        protected abstract void SelectWorksheet(int index);
        protected abstract void PopulateCell(int row, int column, object value);
        protected abstract void AnnotateCell(int row, int column, string value);
        /// <summary>
        /// Both tuples are read as (row, column), counted from 1 as used here: startCell is the
        /// top-left cell and size gives rows and columns. So (8, 2) with size (rowCount, 1) covers
        /// the time column of every reading.
        /// </summary>
        protected abstract void SelectCellRange(Map startCell, Map size);
        protected abstract void InsertRow(int index);
        protected abstract void SelectRow(int rowIndex);
        protected abstract void MergeSelectedCells();
        protected abstract void FormatSelectedCellsAsMarkerRow();
        protected abstract void FreezeDescriptionRows();
        protected abstract void SetFontStyleSelectedCells(FontStyles style);
        protected abstract void FormatSelectedCells(string numberFormat);
        protected abstract void FormatSelectedCellsAsDataHeaders();
        protected abstract void SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment alignment);
        protected abstract void AutofitAllColumns();
        protected abstract void PopulateSelectedCells(object value);
        protected abstract void ShiftSelection(int verticalOffset, int horizontalOffset);
        protected abstract void CreateChart(string name);
        protected abstract void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount, int predefinedColumns);
        protected abstract void SelectChart();

        /// <summary>
        /// Lays out the readings, formats their times as the settings show times and, for a grid
        /// report, adds a chart of its series over time.
        /// </summary>
        protected void ExportInternal() {
            // Must run first, because it creates the workbook that every later selection and
            // format call acts on.
            int rowCount = LayOutReadings();
            int seriesCount = Report.Children.Count;

            // Cell (3, 2) holds the report's start time, written in LayOutReadings.
            SelectCellRange(new Map(3, 2), new Map(1, 1));
            FormatSelectedCells(Helpers.GetDateTimeFormat());
            SetHorizontalAlignmentSelectedCells(CellHorizontalAlignment.Left);
            // With no readings the range would have zero rows, so it is skipped.
            if (rowCount > 0) {
                SelectCellRange(new Map(FirstDataRow, 2), new Map(rowCount, 1));
                FormatSelectedCells(Helpers.GetDateTimeFormat());
            }
            AutofitAllColumns();

            MTGrid grid = Report as MTGrid;
            // A chart needs a grid report with at least one reading and one series; other reports
            // end with the table.
            if (grid != null && rowCount > 0 && seriesCount > 0) {
                string dataSheet = Properties.Resources.Value;
                // Drops every character of []:*?/\ from the title, keeps at most 31 characters and
                // trims; for example, "Temp: Room/1" becomes "Temp Room1".
                string chartName = new string(grid.Title.Where(c => "[]:*?/\\".IndexOf(c) < 0).Take(31).ToArray()).Trim();
                // An empty result, or one equal to the data sheet's name ignoring case, is
                // replaced by that name plus " 2", so the chart never takes the data sheet's name.
                if (chartName.Length == 0 || string.Equals(chartName, dataSheet, StringComparison.OrdinalIgnoreCase))
                    chartName = dataSheet + " 2";
                CreateChart(chartName);
                AssignSelectedCellsToStandardChartSource(grid, seriesCount, rowCount, PredefinedColumns);
                SelectChart();
            }
        }

        /// <summary>
        /// Description rows, the series names (row 6) and units (row 7), then one row per time
        /// from row 8: its number, the time, and each series' reading at that time.
        /// </summary>
        /// <returns>The number of reading rows.</returns>
        protected int LayOutReadings() {
            // The list fixes the column order: series i goes to column PredefinedColumns + 1 + i,
            // and its reading is at index i of each row's array.
            var series = Report.Children.ToList();
            // The keys are the distinct reading times in ascending order; a null entry in a row's
            // array is left as an empty cell.
            SortedList<DateTime, DBox[]> readings = MTGrid.ReadingsByTime(series);

            CreateWorkbook(1, suffix => Properties.Resources.Value + suffix);

            PopulateCell(1, 1, Report.Title);
            SelectCellRange(new Map(1, 1), new Map(1, 1));
            SetFontStyleSelectedCells(FontStyles.Bold);
            PopulateCell(2, 1, Report.Comment);
            PopulateCell(3, 1, Properties.Resources.DateAndTime);
            PopulateCell(3, 2, Report.StartTime);

            PopulateCell(HeaderRow, 1, "#");
            PopulateCell(HeaderRow, 2, Properties.Resources.DateAndTime);
            for (int i = 0; i < series.Count; ++i) {
                PopulateCell(HeaderRow, PredefinedColumns + 1 + i, series[i].ChannelHeaderText);
                PopulateCell(UnitRow, PredefinedColumns + 1 + i, series[i].Unit.ToString());
            }
            // Selects both heading rows across all columns; for example, two series give a 2 x 4
            // block from (6, 1).
            SelectCellRange(new Map(HeaderRow, 1), new Map(2, PredefinedColumns + series.Count));
            SetFontStyleSelectedCells(FontStyles.Bold);
            FormatSelectedCellsAsDataHeaders();
            FreezeDescriptionRows();

            for (int r = 0; r < readings.Count; ++r) {
                // Reading numbers count from 1, so the reading at index r lands in row 8 + r with
                // number r + 1.
                PopulateCell(FirstDataRow + r, 1, r + 1);
                PopulateCell(FirstDataRow + r, 2, readings.Keys[r]);
                for (int i = 0; i < series.Count; ++i)
                    if (readings.Values[r][i] != null)
                        PopulateCell(FirstDataRow + r, PredefinedColumns + 1 + i, readings.Values[r][i].Value);
            }
            // ExportInternal uses this count to size the time-format range and to decide whether
            // to add a chart.
            return readings.Count;
        }
    }
}
