/*
 * Configures the shared operation view for inventory counts: it takes its view model from the
 * Splat locator, loads the XAML, then sets base properties to hide the USN field, the partner and
 * the discount column, and to lock the price column.
 */
using Avalonia.Markup.Xaml;
using AxisInfrastructure.ViewHelpers;
using AxisInfrastructure.Views.Operations;
using Infrastructure.Extensions;
using Telbebex.CommonLibrary.Enums;
using My100R_Avalonia11.Enums;
using My100R_Avalonia11.ViewModels.Operations;
using Splat;

namespace My100R_Avalonia11.Views.Operations;

public partial class InventoryView : BaseOperationView
{
    public InventoryView() : base(Locator.Current.GetRequiredService<ViewModels.Operations.InventoryViewModel>())
    {
        InitializeComponent();
        
        IsUSNVisible = false;
        IsOperationPartnerVisible = false;
        // The orders table uses the view model's serialization service and is typed as an
        // inventory operation.
        OdersTableView = new OdersTable<ESerializationGroups>(ViewModel.SerializationService, EOperTypes.optInventory);
        QuantityColumnHeaderKey = "strActualQty";
        IsPriceColumnEnabled = false;
        IsDiscountColumnVisible = false;
        PerformButtonKey = "strSave";
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
