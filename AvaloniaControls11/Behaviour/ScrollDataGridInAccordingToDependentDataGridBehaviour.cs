/*
 * Keeps a second grid's horizontal scrolling in step with this grid. The horizontal ScrollBar in
 * the grid's template is found and hooked, and hooked again each time the template is applied.
 * Every value change picks a column whose collection index is then scrolled into view in
 * DependentDataGrid, so the result only lines up when both grids list matching columns in the same
 * order.
 */
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.VisualTree;

namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Scrolls DependentDataGrid sideways together with the associated grid (e.g. a summary row
    /// under a report table), column by column.
    /// </summary>
    public class ScrollDataGridInAccordingToDependentDataGridBehaviour : Avalonia.Xaml.Interactivity.Behavior<DataGrid>
    {
        /// <summary>
        /// The scroll bar currently subscribed to; HookScrollBar and UnhookScrollBar keep at most
        /// one subscription alive.
        /// </summary>
        private ScrollBar? horizontalScrollBar;

        public static readonly StyledProperty<DataGrid?> DependentDataGridProperty =
            AvaloniaProperty.Register<ScrollDataGridInAccordingToDependentDataGridBehaviour, DataGrid?>(nameof(DependentDataGrid));

        public DataGrid? DependentDataGrid
        {
            get => GetValue(DependentDataGridProperty);
            set => SetValue(DependentDataGridProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.TemplateApplied += DataGrid_TemplateApplied;
                HookScrollBar();
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.TemplateApplied -= DataGrid_TemplateApplied;
            }
            UnhookScrollBar();
            base.OnDetaching();
        }

        private void DataGrid_TemplateApplied(object? sender, TemplateAppliedEventArgs e) => HookScrollBar();

        private void HookScrollBar()
        {
            // Unhooking first drops the handler from the scroll bar of a replaced template; before
            // any template exists no scroll bar is found and the field stays null.
            UnhookScrollBar();
            horizontalScrollBar = GetHorizontalScrollBar(AssociatedObject);
            if (horizontalScrollBar != null)
            {
                horizontalScrollBar.ValueChanged += ScrollBar_ValueChanged;
            }
        }

        private void UnhookScrollBar()
        {
            if (horizontalScrollBar != null)
            {
                horizontalScrollBar.ValueChanged -= ScrollBar_ValueChanged;
                horizontalScrollBar = null;
            }
        }

        private void ScrollBar_ValueChanged(object? sender, RangeBaseValueChangedEventArgs e)
        {
            if (AssociatedObject == null || DependentDataGrid == null)
            {
                return;
            }

            // DataGrid has no public horizontal offset, so the dependent grid is scrolled column-wise:
            // to the column at the left edge of the view when scrolling left, at the right edge when
            // scrolling right.
            double edge = e.NewValue >= e.OldValue ? e.NewValue + AssociatedObject.Bounds.Width : e.NewValue;
            // Running sum of visible column widths in display order; the first column reaching
            // edge wins. Example: widths 100, 150, 200 in a view 250 wide, scrolled right to 60,
            // give edge 310 and the third column; scrolled left to 120, they give the second. Past
            // all columns, the last visible one stays.
            double left = 0;
            DataGridColumn? target = null;
            foreach (DataGridColumn column in AssociatedObject.Columns.Where(c => c.IsVisible).OrderBy(c => c.DisplayIndex))
            {
                target = column;
                left += column.ActualWidth;
                if (left >= edge)
                {
                    break;
                }
            }

            // IndexOf gives the collection position, not DisplayIndex; with no visible columns
            // target stays null and nothing scrolls.
            int index = target is null ? -1 : AssociatedObject.Columns.IndexOf(target);
            if (index >= 0 && index < DependentDataGrid.Columns.Count)
            {
                DependentDataGrid.ScrollIntoView(null, DependentDataGrid.Columns[index]);
            }
        }

        private static ScrollBar? GetHorizontalScrollBar(DataGrid? dataGrid)
            => dataGrid?.GetVisualDescendants().OfType<ScrollBar>().FirstOrDefault(s => s.Orientation == Orientation.Horizontal);
    }
}
