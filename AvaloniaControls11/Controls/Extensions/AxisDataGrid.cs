using System.Collections;
using Avalonia.Threading;
using AvaloniaControls11.Extensions;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A data grid with row numbers, a "new row loaded" event for the last (input) row and cell
    /// editing by column and row index.
    /// </summary>
    public class AxisDataGrid : DataGrid
    {
        /// <summary>
        /// Defines the <see cref="IsRowNumbersEnabled"/> property.
        /// </summary>
        public static readonly StyledProperty<bool> IsRowNumbersEnabledProperty =
            AvaloniaProperty.Register<AxisDataGrid, bool>(nameof(IsRowNumbersEnabled));

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisDataGrid"/> class.
        /// </summary>
        public AxisDataGrid()
        {
            LoadingRow += AxisDataGrid_LoadingRow;
        }

        /// <summary>
        /// Raised when the row of the last item loads and <see cref="ValidLastRowFunc"/> accepts that item.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs>? NewRowLoaded;

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(DataGrid);

        /// <summary>
        /// Gets or sets the test of the last item: it returns true when the last row is the new (input)
        /// row. Without it every last row counts as new.
        /// </summary>
        public Func<object?, bool>? ValidLastRowFunc { get; set; }

        /// <summary>
        /// Gets or sets whether row headers show the 1-based row number.
        /// </summary>
        public bool IsRowNumbersEnabled
        {
            get => GetValue(IsRowNumbersEnabledProperty);
            set => SetValue(IsRowNumbersEnabledProperty, value);
        }

        /// <summary>
        /// Gets whether the grid is scrolling on a call of <see cref="ScrollToEnd"/> or <see cref="CellBeginEdit(int, int)"/>
        /// rather than on the user's action.
        /// </summary>
        public bool IsScrollingProgrammatically { get; private set; }

        /// <summary>
        /// Gets the cell of the current row and column, or null.
        /// </summary>
        public DataGridCell? CurrentCell => GetCurrentCell();

        /// <summary>
        /// Scrolls to the last item.
        /// </summary>
        public void ScrollToEnd()
        {
            int count = ItemsSource.Count();
            if (count > 0)
            {
                ScrollProgrammatically(ItemsSource.GetElement<object>(count - 1), CurrentColumn);
            }
        }

        /// <summary>
        /// Starts editing the cell in the given column of the given row (-1: the last row).
        /// </summary>
        public void CellBeginEdit(int columnIndex, int rowIndex = -1)
        {
            int count = ItemsSource.Count();
            if (count == 0 || columnIndex < 0 || columnIndex >= Columns.Count)
            {
                return;
            }

            int row = rowIndex < 0 || rowIndex >= count ? count - 1 : rowIndex;
            object item = ItemsSource.GetElement<object>(row);
            SelectedItem = item;
            CurrentColumn = Columns[columnIndex];
            ScrollProgrammatically(item, Columns[columnIndex]);
            Focus();
            BeginEdit();
        }

        /// <summary>
        /// Returns the cell in the given column of the given row, bringing the row into view.
        /// </summary>
        public DataGridCell? GetCell(int columnIndex, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= ItemsSource.Count() || columnIndex < 0 || columnIndex >= Columns.Count)
            {
                return null;
            }

            object item = ItemsSource.GetElement<object>(rowIndex);
            ScrollIntoView(item, Columns[columnIndex]);
            UpdateLayout();
            DataGridRow? row = this.GetRows().FirstOrDefault(r => r.Index == rowIndex);
            return row is null ? null : GetCell(row, columnIndex);
        }

        /// <summary>
        /// Returns the cell of the row in the given column.
        /// </summary>
        public DataGridCell? GetCell(DataGridRow row, int columnIndex) => row.GetCell(columnIndex);

        /// <summary>
        /// Returns the row of the selected item, or null when it is not shown.
        /// </summary>
        public DataGridRow? GetCurrentRow()
            => SelectedIndex < 0 ? null : this.GetRows().FirstOrDefault(r => r.Index == SelectedIndex);

        /// <summary>
        /// Returns the cell of the selected row in the current column, or null.
        /// </summary>
        public DataGridCell? GetCurrentCell()
        {
            DataGridRow? row = GetCurrentRow();
            return row is null || CurrentColumn is null ? null : GetCell(row, Columns.IndexOf(CurrentColumn));
        }

        private void ScrollProgrammatically(object item, DataGridColumn? column)
        {
            IsScrollingProgrammatically = true;
            ScrollIntoView(item, column);
            // Rows loaded by this scroll load during the next layout pass; the flag stays up until then.
            Dispatcher.UIThread.Post(() => IsScrollingProgrammatically = false, DispatcherPriority.Background);
        }

        private void AxisDataGrid_LoadingRow(object? sender, DataGridRowEventArgs e)
        {
            int index = e.Row.Index;
            if (IsRowNumbersEnabled)
            {
                e.Row.Header = (index + 1).ToString();
            }

            int count = ItemsSource.Count();
            if (count > 0 && index == count - 1 && (ValidLastRowFunc is null || ValidLastRowFunc(e.Row.DataContext)))
            {
                NewRowLoaded?.Invoke(this, e);
            }
        }

        /// <inheritdoc />
        protected override void OnApplyTemplate(Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            // The theme's HeadersVisibility (Column) is in force only now: a row flag set before would hide the column headers.
            isTemplateApplied = true;
            if (IsRowNumbersEnabled)
            {
                UpdateRowHeadersVisibility();
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == IsRowNumbersEnabledProperty && isTemplateApplied)
            {
                UpdateRowHeadersVisibility();
            }
        }

        private bool isTemplateApplied;

        private void UpdateRowHeadersVisibility()
        {
            HeadersVisibility = IsRowNumbersEnabled ? HeadersVisibility | DataGridHeadersVisibility.Row : HeadersVisibility & ~DataGridHeadersVisibility.Row;
        }
    }
}
