using System.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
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
        }

        /// <summary>
        /// A double tap on the items table adds the selected items to the order.
        /// </summary>
        private void ItemsTable_DoubleTapped(object? sender, TappedEventArgs e)
        {
            if (PART_ItemsTable.SelectedItems.Count > 0)
            {
                ViewModel.AddItemsToOrder(new ArrayList(PART_ItemsTable.SelectedItems));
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
