using Avalonia.Controls.Primitives;
using Avalonia.VisualTree;

namespace AvaloniaControls11.Extensions
{
    /// <summary>
    /// Extension methods of the DataGrid, its cells and columns.
    /// </summary>
    public static class DataGridExtensions
    {
        /// <summary>
        /// Returns the realized (visible) rows of the grid in display order.
        /// </summary>
        public static IList<DataGridRow> GetRows(this DataGrid dataGrid)
            => dataGrid.GetVisualDescendants().OfType<DataGridRow>().OrderBy(r => r.Index).ToList();

        /// <summary>
        /// Returns the column headers row of the grid, or null before the grid is templated.
        /// </summary>
        public static Control? GetHeader(this DataGrid dataGrid)
            => dataGrid.GetVisualDescendants().OfType<DataGridColumnHeadersPresenter>().FirstOrDefault();

        /// <summary>
        /// Returns the cell of the given row in the column at the given index of the grid's Columns
        /// (a row's cells stand in that order), or null when the row has no such cell.
        /// </summary>
        public static DataGridCell? GetCell(this DataGridRow row, int columnIndex)
        {
            List<DataGridCell> cells = row.GetVisualDescendants().OfType<DataGridCell>().ToList();
            return columnIndex >= 0 && columnIndex < cells.Count ? cells[columnIndex] : null;
        }

        /// <summary>
        /// Puts the cell's grid into edit mode on this cell.
        /// </summary>
        public static void BeginCellEdit(this DataGridCell? cell)
        {
            if (cell?.FindAncestorOfType<DataGrid>() is { } dataGrid && cell.FindAncestorOfType<DataGridRow>() is { } row)
            {
                int columnIndex = row.GetVisualDescendants().OfType<DataGridCell>().ToList().IndexOf(cell);
                if (columnIndex >= 0 && columnIndex < dataGrid.Columns.Count)
                {
                    dataGrid.SelectedIndex = row.Index;
                    dataGrid.CurrentColumn = dataGrid.Columns[columnIndex];
                    dataGrid.Focus();
                    dataGrid.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Returns a new text column with the same header, binding and layout settings.
        /// </summary>
        public static DataGridColumn Clone(this DataGridTextColumn column)
        {
            var clone = new DataGridTextColumn
            {
                Header = column.Header,
                Binding = column.Binding,
                Width = column.Width,
                MinWidth = column.MinWidth,
                MaxWidth = column.MaxWidth,
                IsReadOnly = column.IsReadOnly,
                IsVisible = column.IsVisible,
                SortMemberPath = column.SortMemberPath,
                HeaderTemplate = column.HeaderTemplate,
            };
            clone.CellStyleClasses.AddRange(column.CellStyleClasses);
            return clone;
        }
    }
}
