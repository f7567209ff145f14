/*
 * Lays a grid print source out as pages of fixed-size cells inside the margins. The content size
 * sets how many split columns and data rows fit on a page, and from these come both page counts.
 * GetPage turns a page number into one column slice and one row slice and builds a Grid with a
 * bold header row. Counts are worked out on each call, so changing PageSize or Margin repaginates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Pages a grid print source: the repeated columns and a header row on every page, the other
    /// columns split across pages (horizontal pages) and the rows split down pages (vertical
    /// pages). Page n is horizontal page n % PageCountHorizontal of vertical page n / PageCountHorizontal.
    /// </summary>
    public class GridPaginator<T> : DocumentPaginator
    {
        /// <summary>
        /// Sizes are in device-independent units; text too long for a cell is cut with an ellipsis.
        /// </summary>
        private const double RowHeight = 20, ColumnWidth = 100;
        private readonly IGridPrintSource<T> _source;

        public GridPaginator(IGridPrintSource<T> source, Size pageSize, Thickness margin)
        {
            _source = source;
            PageSize = pageSize;
            Margin = margin;
        }

        public Thickness Margin { get; set; }

        private Size ContentSize
        {
            get { return new Size(Math.Max(0, PageSize.Width - Margin.Left - Margin.Right), Math.Max(0, PageSize.Height - Margin.Top - Margin.Bottom)); }
        }

        private int ColumnsPerPage
        {
            // Repeated columns use up width on every page, but at least one split column is kept.
            // Example: 720 wide holds 7 columns; with 2 repeated, 5 are split columns.
            get { return Math.Max(1, (int)(ContentSize.Width / ColumnWidth) - _source.ReoccurringProperties.Count); }
        }

        private int RowsPerPage
        {
            // One row goes to the header: 960 high gives 48 − 1 = 47 data rows.
            get { return Math.Max(1, (int)(ContentSize.Height / RowHeight) - 1); }
        }

        public int PageCountHorizontal
        {
            // Ceiling division: 12 split columns at 5 per page give (12 + 4) / 5 = 3 pages, and
            // none still gives 1.
            get { return Math.Max(1, (_source.Properties.Count + ColumnsPerPage - 1) / ColumnsPerPage); }
        }

        public int PageCountVertical
        {
            get { return Math.Max(1, (_source.DataObject.Count + RowsPerPage - 1) / RowsPerPage); }
        }

        public override int PageCount
        {
            get { return PageCountHorizontal * PageCountVertical; }
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override Size PageSize { get; set; }

        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // Horizontal pages vary fastest: with 3 across, page 4 is column slice 1 of row slice
            // 1, that is, split columns 5–9 and rows 47–93.
            int horizontal = pageNumber % PageCountHorizontal, vertical = pageNumber / PageCountHorizontal;
            List<PropertyDescription> columns = _source.ReoccurringProperties.Concat(_source.Properties.Skip(horizontal * ColumnsPerPage).Take(ColumnsPerPage)).ToList();
            List<T> rows = _source.DataObject.Skip(vertical * RowsPerPage).Take(RowsPerPage).ToList();

            var grid = new Grid { Margin = Margin };
            foreach (PropertyDescription column in columns)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(ColumnWidth) });
            // Uses <= so there is one extra row, row 0, for the headers.
            for (int r = 0; r <= rows.Count; ++r)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(RowHeight) });
            for (int c = 0; c < columns.Count; ++c)
            {
                AddCell(grid, 0, c, columns[c].Header, FontWeights.Bold);
                for (int r = 0; r < rows.Count; ++r)
                    AddCell(grid, r + 1, c, Convert.ToString(columns[c].GetValue(rows[r])), FontWeights.Normal);
            }

            // The grid is not in a window, so it is measured and arranged here before printing.
            grid.Measure(PageSize);
            grid.Arrange(new Rect(PageSize));
            // The bleed box is the whole page, and the content box is the area inside the margins.
            return new DocumentPage(grid, PageSize, new Rect(PageSize), new Rect(new Point(Margin.Left, Margin.Top), ContentSize));
        }

        private static void AddCell(Grid grid, int row, int column, string text, FontWeight weight)
        {
            var cell = new TextBlock { Text = text, FontWeight = weight, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(2, 0, 2, 0) };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            grid.Children.Add(cell);
        }
    }
}
