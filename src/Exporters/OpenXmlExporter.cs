/*
 * Writes report data to an xlsx workbook through EPPlus, serving as the spreadsheet back end for
 * the base exporter. Export and Save each create a fresh package, run the inherited ExportInternal
 * step between creating and saving it, then dispose it. The overridden methods below are what
 * write into that package. They share three pieces of state: the current worksheet, the current
 * cell range and the current chart sheet. So a worksheet must be current before cells are touched,
 * and a range must be selected before it is styled or filled. Charts are chart sheets placed ahead
 * of the current worksheet, with series built from its data columns.
 */
using System;
using System.IO;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Grid;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using Map = System.Tuple<int, int>;
using System.Xml;

namespace LORRIRIA.Exporters {
    /// <summary>Class <c>OpenXmlExporter</c> selects, populates, formats, and exports report data in xlsx format.</summary>
    public sealed class OpenXmlExporter : DataExporter {
        /// <summary>
        /// The package being built, recreated by each Export or Save call and disposed when that
        /// call ends, so it is usable only while ExportInternal runs.
        /// </summary>
        private ExcelPackage pkg;

        /// <summary>
        /// Sheet that the cell, row and chart methods act on; it is set by SelectWorksheet, or by
        /// CreateWorkbook when it makes a single sheet.
        /// </summary>
        private ExcelWorksheet currentWorksheet;
        /// <summary>
        /// Range that the styling, merging and filling methods act on; it is replaced by
        /// SelectCellRange, SelectRow and ShiftSelection.
        /// </summary>
        private ExcelRangeBase currentCells;
        /// <summary>
        /// Chart sheet made by the latest CreateChart, used by the series setup and by SelectChart.
        /// </summary>
        private ExcelChartsheet currentChart;

        public OpenXmlExporter(MTReport report) : base(report) {
        }

        /// <summary>Exports report data in xlsx format to a temporary file, then opens it.</summary>
        public override void Export() {
            string tempFilePath;

            try {
                pkg = new ExcelPackage();
                ExportInternal();
                // The tick count of the current time goes into the temp file name, so repeated
                // exports get separate files.
                tempFilePath = Path.Combine(Path.GetTempPath(), "~XlExport" + DateTime.Now.Ticks + ".xlsx");
                pkg.SaveAs(new FileInfo(tempFilePath));
                // Opens the saved file with the shell's default handler for .xlsx; the package is
                // disposed afterwards, but the file stays in the temp folder.
                System.Diagnostics.Process.Start(tempFilePath);
            } finally {
                pkg.Dispose();
            }
        }

        /// <summary>Exports report data in xlsx format to a specified file.</summary>
        /// <param name="filePath">The path to which the file should be saved.</param>
        public override void Save(string filePath) {
            try {
                pkg = new ExcelPackage();
                ExportInternal();
                pkg.SaveAs(new FileInfo(filePath));
            } finally {
                pkg.Dispose();
            }
        }


        /// <summary>Populates worksheet names for an workbook of a given size.</summary>
        /// <param name="worksheetCount">The number of worksheets in the workbook.</param>
        /// <param name="nameSelector">The function to generate a name for a given worksheet.</param>
        protected override void CreateWorkbook(int worksheetCount, Func<string, string> nameSelector) {
            // With several sheets, each is named from its 1-based number, e.g. nameSelector("2")
            // for the second, and none becomes current, so SelectWorksheet must follow. A single
            // sheet gets an empty suffix and becomes current at once.
            if (worksheetCount > 1)
                for (int i = 1; i <= worksheetCount; ++i) {
                    string name = nameSelector(i.ToString());
                    pkg.Workbook.Worksheets.Add(name);
                }
            else {
                string name = nameSelector(string.Empty);
                currentWorksheet =  pkg.Workbook.Worksheets.Add(name);
            }
        }

        /// <summary>Selects a given worksheet for deferred addition of data.</summary>
        /// <param name="index">The ZERO-BASED index of the worksheet to select.</param>
        protected override void SelectWorksheet(int index) {
            currentWorksheet = pkg.Workbook.Worksheets[index];
            currentWorksheet.Select();
        }

        // Population-----------------------------------
        // populates a single cell at the given address with the given value
        protected override void PopulateCell(int row, int column, object value) {
            currentWorksheet.Cells[row, column].Value = value;
        }

        protected override void AnnotateCell(int row, int column, string value) {
            // Adds a cell comment with the given text and an empty author.
            currentWorksheet.Cells[row, column].AddComment(value, string.Empty);
        }

        /// <summary>Set the currentCells selection.</summary>
        /// <param name="startCell">The address of the cell to start the selection.</param>
        /// <param name="size">The size of the selection.</param>
        protected override void SelectCellRange(Map startCell, Map size) {
            // Map holds (row, column), and the end cell is the start plus the size minus one.
            // Example: start (3, 2) and size (2, 4) select rows 3–4 and columns 2–5.
            currentCells = currentWorksheet.Cells[startCell.Item1, startCell.Item2, startCell.Item1 + size.Item1 - 1, startCell.Item2 + size.Item2 - 1];
        }

        protected override void InsertRow(int index) {
            currentWorksheet.InsertRow(index, 1);
        }

        protected override void SelectRow(int rowIndex) {
            // Spans from column 1 across as many columns as the sheet's used range holds, so the
            // sheet must already contain data.
            currentCells = currentWorksheet.Cells[rowIndex, 1, rowIndex, currentWorksheet.Dimension.Columns];
        }

        // Formatting and Styling Applicators-----------------------------------
        protected override void MergeSelectedCells() {
            currentCells.Merge = true;
        }

        /// <summary>
        /// Marker rows get left-aligned bold text on a solid light grey fill (RGB 204, 204, 204).
        /// </summary>
        protected override void FormatSelectedCellsAsMarkerRow() {
            currentCells.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Left;
            currentCells.Style.Font.Bold = true;

            System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(204, 204, 204);
            currentCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
            currentCells.Style.Fill.BackgroundColor.SetColor(backgroundColor);
        }

        protected override void FreezeDescriptionRows() {
            // Freezes every row above FirstDataRow and no columns, so the description rows stay in
            // view while scrolling.
            currentWorksheet.View.FreezePanes(FirstDataRow, 1);
        }

        protected override void SetFontStyleSelectedCells(FontStyles style) {
            // Each flag both sets and clears its attribute: Bold | Italic turns bold and italic on
            // and underline off.
            currentCells.Style.Font.Bold = (style & FontStyles.Bold) == FontStyles.Bold;
            currentCells.Style.Font.Italic = (style & FontStyles.Italic) == FontStyles.Italic;
            currentCells.Style.Font.UnderLine = (style & FontStyles.Underline) == FontStyles.Underline;
        }

        protected override void FormatSelectedCells(string numberFormat) {
            currentCells.Style.Numberformat.Format = numberFormat;
        }

        protected override void FormatSelectedCellsAsDataHeaders() {
            currentCells.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
            currentCells.Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;
        }

        protected override void SetHorizontalAlignmentSelectedCells(DataExporter.CellHorizontalAlignment alignment) {
            OfficeOpenXml.Style.ExcelHorizontalAlignment calignment;

            // Any value other than Left, Right or Center falls back to Excel's General alignment.
            switch (alignment)
            {
                case CellHorizontalAlignment.Left:
                    calignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Left;
                    break;
                case CellHorizontalAlignment.Right:
                    calignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Right;
                    break;
                case CellHorizontalAlignment.Center:
                    calignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                    break;
                default:
                    calignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.General;
                    break;
            }

            currentCells.Style.HorizontalAlignment = calignment;
        }

        protected override void AutofitAllColumns() {
            // Only rows 1–100 are measured when fitting widths, so longer content further down
            // does not widen the columns.
            currentWorksheet.Cells[1, 1, 100, currentWorksheet.Dimension.Columns].AutoFitColumns();
        }

        protected override void PopulateSelectedCells(object value) {
            currentCells.Value = value;
        }

        // Helper Methods-------------------------------------------------------
        protected override void ShiftSelection(int verticalOffset, int horizontalOffset) {
            // Offset moves the range by the given rows and columns while keeping its size.
            currentCells = currentCells.Offset(verticalOffset, horizontalOffset);
        }

        // Chart Methods--------------------------------------------------------------
        protected override void CreateChart(string name) {
            // The chart sheet is an XY scatter with lines. It is moved before the current
            // worksheet, which must already be set, so it sits ahead of the data in the tab order.
            currentChart = pkg.Workbook.Worksheets.AddChart(name, eChartType.XYScatterLines);
            pkg.Workbook.Worksheets.MoveBefore(name, currentWorksheet.Name);
        }

        protected override void AssignSelectedCellsToStandardChartSource(MTGrid grid, int channelCount, int rowCount, int predefinedColumns) {
            ExcelChart chart = currentChart.Chart;

            string fontName = "Arial";
            System.Drawing.Font font = new System.Drawing.Font(fontName, 9, System.Drawing.FontStyle.Bold);

            // Turns the app's date pattern into the chart axis form with upper-case year and day
            // tokens, e.g. dd/MM/yyyy becomes DD/MM/YYYY.
            string dateFormat = Helpers.GetDateTimeFormat().Replace("yyyy", "YYYY").Replace("dd", "DD");

            // Title Set
            chart.Title.Text = grid.Title;
            chart.Title.Font.SetFromFont(new System.Drawing.Font(fontName, 16, System.Drawing.FontStyle.Bold));

            // X-Axis Set
            chart.XAxis.Font.Size = 8;
            chart.XAxis.Format = dateFormat;
            chart.XAxis.TickLabelPosition = eTickLabelPosition.Low;
            chart.XAxis.Title.Text = Properties.Resources.DateAndTime;
            chart.XAxis.Title.Font.SetFromFont(font);

            chart.XAxis.MajorTickMark = eAxisTickMark.Out;
            chart.XAxis.MinorTickMark = eAxisTickMark.None;

            // Y-Axis Set
            chart.YAxis.Font.Size = 8;
            chart.YAxis.Title.Text = Properties.Resources.Value;
            chart.YAxis.Title.Font.SetFromFont(font);

            chart.YAxis.MajorTickMark = eAxisTickMark.Out;
            chart.YAxis.MinorTickMark = eAxisTickMark.None;

            // Assign Series
            int seriesColumnIndex = predefinedColumns;

            // Each grid child takes the next column after the predefined ones as its Y values, and
            // all children share column 2 as X values, from FirstDataRow to the last used row.
            // Example: predefinedColumns 2 and three children plot columns 3, 4 and 5.
            for (int i = 0; i < grid.Children.Count; ++i) {
                seriesColumnIndex += 1;
                ExcelChartSerie serie = chart.Series.Add(currentWorksheet.Cells[FirstDataRow, seriesColumnIndex, currentWorksheet.Dimension.Rows, seriesColumnIndex], currentWorksheet.Cells[FirstDataRow, 2, currentWorksheet.Dimension.Rows, 2]);
                // The legend name is the channel header followed by the unit read from UnitRow in
                // the same column, e.g. Temp (°C).
                serie.Header = grid.Children[i].ChannelHeaderText + " (" + currentWorksheet.Cells[UnitRow, seriesColumnIndex].Value + ")";
            }

            // Legend Set
            chart.Legend.Font.Size = 9;

            // Takes only the first c:v element of the chart XML and swaps the _x..._ escaped forms
            // for the real degree sign and middle dot, so those characters display as such.
            XmlNode xmlNode = chart.ChartXml.DocumentElement.GetElementsByTagName("c:v")[0];
            xmlNode.InnerXml = xmlNode.InnerXml.Replace("_x00B0_", "\u00B0");
            xmlNode.InnerXml = xmlNode.InnerXml.Replace("_xB7_", "\u00B7");
        }

        protected override void SelectChart() {
            // Makes the chart sheet the selected tab.
            currentChart.Select();
        }
    }
}
