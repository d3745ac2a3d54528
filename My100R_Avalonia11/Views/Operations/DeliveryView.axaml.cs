/*
 * Configures the shared operation view for deliveries: it takes its view model from the Splat
 * locator, loads the XAML, then sets base properties to show the partner, editable prices and
 * discounts and to hide the USN field.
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

public partial class DeliveryView : BaseOperationView
{
    public DeliveryView() : base(Locator.Current.GetRequiredService<ViewModels.Operations.DeliveryViewModel>())
    {
        InitializeComponent();
        
        IsUSNVisible = false;
        IsOperationPartnerVisible = true;
        // The orders table uses the view model's serialization service and is typed as an
        // acceptance operation.
        OdersTableView = new OdersTable<ESerializationGroups>(ViewModel.SerializationService, EOperTypes.optAcceptance);
        QuantityColumnHeaderKey = "strQty";
        IsPriceColumnEnabled = true;
        IsDiscountColumnVisible = true;
        PerformButtonKey = "strSave";
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
