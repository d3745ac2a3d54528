using System;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using AvaloniaControls11.Controls.Extensions;
using AxisInfrastructure.Interfaces;

namespace My100R_Avalonia11.Views.Operations
{
    // Named parts of BaseOperationView.axaml and the handlers of its pick tables (the Avalonia name generator is off).
    public partial class BaseOperationView
    {
        private AxisDataGrid PART_OrdersTable;
        private AxisTextBox PART_OperationPartnerTextBox;
        private AxisDataGrid PART_PartnersTable;
        private AxisDataGrid PART_ItemsTable;

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            PART_OrdersTable = this.FindControl<AxisDataGrid>(nameof(PART_OrdersTable));
            PART_OperationPartnerTextBox = this.FindControl<AxisTextBox>(nameof(PART_OperationPartnerTextBox));
            PART_PartnersTable = this.FindControl<AxisDataGrid>(nameof(PART_PartnersTable));
            PART_ItemsTable = this.FindControl<AxisDataGrid>(nameof(PART_ItemsTable));
            PART_OrdersTable.PreparingCellForEdit += OrdersTable_PreparingCellForEdit;
            PART_OrdersTable.CellEditEnded += (s, e) => textPropertySubsriber?.Dispose();
            // The grid takes Enter for itself on the way up, so the items table hears it on the way down.
            PART_ItemsTable.AddHandler(KeyDownEvent, ItemsTable_KeyDown, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        }

        /// <summary>
        /// The name cell of the order's input line searches as it is typed: a barcode puts its item on the line (and the
        /// editing ends), other text filters the items table, where Enter takes the only match or moves to the table.
        /// </summary>
        private void OrdersTable_PreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
        {
            textPropertySubsriber?.Dispose();
            if (e.EditingElement is TextBox cell && e.Row.DataContext is IAxisOrderItem { Id: 0 } line)
            {
                textPropertySubsriber = cell.GetObservable(TextBox.TextProperty).Skip(1).Subscribe(async text =>
                {
                    if (line.Item.Id == 0)
                    {
                        await ViewModel.SearchItems(text ?? string.Empty);
                    }

                    if (line.Item.Id != 0)
                    {
                        Dispatcher.UIThread.Post(() => PART_OrdersTable.CancelEdit());
                    }
                });
            }
        }

        /// <summary>
        /// The view's settings that the orders table can't bind: price and discount are edited only where the operation
        /// allows it (a stock-taking counts quantities only).
        /// </summary>
        private void ApplyOrdersTableSettings()
        {
            foreach (DataGridColumn column in PART_OrdersTable.Columns)
            {
                string path = (column as DataGridBoundColumn)?.Binding is Binding binding ? binding.Path : string.Empty;
                if (path == nameof(IAxisOrderItem.Price) || path == nameof(IAxisOrderItem.Discount))
                {
                    column.IsReadOnly = path == nameof(IAxisOrderItem.Price) ? !IsPriceColumnEnabled : !IsDiscountColumnVisible;
                }
            }
        }

        /// <summary>
        /// A barcode from the scanner that no box or cell takes (none has the focus or is edited) goes through the
        /// screen's barcode chain (a known item goes on the order).
        /// </summary>
        private void SetScannedItem(string barcode)
        {
            if (OrdersTableCell is null && ActiveOperationPartnerTextBox is null && SearchItemTextBox is null && SearchPartnerTextBox is null)
            {
                _ = Dispatcher.UIThread.InvokeAsync(() => ViewModel.SearchItems(barcode.Trim('\n', '\r')));
            }
        }

        /// <summary>
        /// Enter in the search box puts the only match on the order, or moves to the items table when there are more.
        /// </summary>
        private void SearchTextBox_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (ViewModel.Items.Count == 1)
                {
                    ViewModel.AddItemsToOrder(ViewModel.Items);
                }
                else if (ViewModel.Items.Count > 1)
                {
                    SelectFirstItemsTableRow();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter on the items table adds the selected items to the order.
        /// </summary>
        private void ItemsTable_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ItemsTable_DoubleTapped(sender, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A double tap on the items table adds the selected items to the order.
        /// </summary>
        private void ItemsTable_DoubleTapped(object? sender, TappedEventArgs e)
        {
            if (PART_ItemsTable.SelectedItems.Count > 0)
            {
                ViewModel.AddItemsToOrder(PART_ItemsTable.SelectedItems);
            }
        }

        /// <summary>
        /// Enter in the partner box makes the partner it names the customer (or offers to create it).
        /// </summary>
        private async void OperationPartnerTextBox_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && sender is TextBox box)
            {
                e.Handled = true;
                await ViewModel.FindPartner(box.Text);
            }
        }

        /// <summary>
        /// A double tap on the partners table makes the selected partner the order's customer.
        /// </summary>
        private void PartnersTable_DoubleTapped(object? sender, TappedEventArgs e)
        {
            if (PART_PartnersTable.SelectedItem is IAxisPartner partner)
            {
                ViewModel.Order.UpdateCustomer(partner);
            }
        }
    }
}
