/*
 * Sets a DataGrid's Height to the smaller of its estimated content height and the vertical space
 * left in its parent. Bounds changes on the parent, and Bounds or ItemsSource changes on the grid,
 * all call UpdateHeight. UpdateHeight subtracts the heights of visible siblings in a Grid parent
 * from the available height and estimates the content from the header and row heights. Handlers
 * are subscribed only when the grid already has a parent at attach time.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using AvaloniaControls11.Extensions;
using System;
using System.Linq;

namespace AvaloniaControls11.Behaviour
{
    public class UpdateDataGridHeightParentBoundsChangedBehaviour : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject is { Parent: { } })
            {
                AssociatedObject.Parent.PropertyChanged += Container_PropertyChanged;
                AssociatedObject.PropertyChanged += DataGrid_PropertyChanged;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject is { Parent: { } })
            {
                AssociatedObject.Parent.PropertyChanged -= Container_PropertyChanged;
                AssociatedObject.PropertyChanged -= DataGrid_PropertyChanged;
            }
            base.OnDetaching();
        }

        private void Container_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            // The new parent Bounds value is passed on as the available space; a hidden grid is
            // left unchanged.
            if (AssociatedObject != null)
                if (AssociatedObject.IsVisible)
                    if (e.Property.Name == "Bounds")
                        if (AssociatedObject is { })
                            UpdateHeight(AssociatedObject, e.NewValue);
        }

        private void DataGrid_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "Bounds" || e.Property.Name == "ItemsSource")
            {
                if (AssociatedObject != null)
                    UpdateHeight(AssociatedObject, (AssociatedObject.Parent as Visual)?.Bounds);
            }
        }

        private void UpdateHeight(DataGrid dataGrid, object? container)
        {
            var header = dataGrid.GetHeader();
            // Falls back to 32 when no header is found. This value is also subtracted once per
            // item of a sibling grid that has no measured rows.
            double headerHeight = 32d;

            if (header != null)
            {
                headerHeight = header.Bounds.Height;
            }

            var height = dataGrid.Bounds.Height;
            // Only a Rect gives the available height; otherwise the grid's own current height is
            // used.
            if (container != null)
            {
                if (container is Rect rect)
                    height = rect.Height;
            }

            if (dataGrid.Parent is Grid grid)
            {
                foreach (Control child in grid.Children)
                {
                    if (child != null)
                        if (child.IsEffectivelyVisible && child != dataGrid)
                        {
                            if (child is DataGrid childGrid)
                            {
                                // A sibling DataGrid takes away the sum of its row heights, each
                                // the larger of its arranged and desired height.
                                var r = childGrid.GetRows().Sum(r => Math.Max(r.Bounds.Height, r.DesiredSize.Height));

                                if (r > 0)
                                    height -= r;
                                else
                                    for (int i = 0, n = childGrid.ItemsSource.Count(); i < n; i++)
                                        height -= headerHeight;
                            }
                            else
                            {
                                height -= child.Bounds.Height + child.Margin.Top + child.Margin.Bottom;
                            }
                        }
                }
            }

            var rows = dataGrid.GetRows();
            var countItems = dataGrid.ItemsSource.Count();
            if (rows.Count > 0)
            {
                foreach (var row in dataGrid.GetRows())
                    headerHeight += row.Bounds.Height;
            }

            // The header plus realized row heights is multiplied by the number of unrealized items
            // plus one. For example, a header of 30, two realized rows of 25 and five items give
            // 80 × 4 = 320, so with 400 available the grid's Height becomes 320.
            headerHeight *= (countItems - rows.Count + 1);

            dataGrid.Height = Math.Min(headerHeight, height);
        }
    }
}
