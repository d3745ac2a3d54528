/*
 * Sets up the sale operation screen by resolving the sale view model from the Splat locator,
 * loading the XAML, then setting the base view's display options.
 */
using Avalonia.Markup.Xaml;
using AxisInfrastructure.ViewModels.Operations;
using AxisInfrastructure.ViewHelpers;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels.Operations;
using Splat;
using My100R_Avalonia11.Enums;
using Telbebex.CommonLibrary.Enums;

namespace My100R_Avalonia11.Views.Operations;

/// <summary> Представление <see cref="SaleViewModel"/> </summary>
public partial class SaleView : BaseOperationView
{
	public SaleView() : base(Locator.Current.GetRequiredService<SaleViewModel>())
	{
		InitializeComponent();

		//Настройки представления
		IsUSNVisible = ViewModel.Country.EnumValue == CountryEnums.Ukraine;
		IsOperationPartnerVisible = true;
		// Uses the view model's serialization service, so it relies on ViewModel already being set
		// by the base constructor.
		OdersTableView = new OdersTable<ESerializationGroups>(ViewModel.SerializationService, EOperTypes.Sale);
		// The header and button text are given as keys, not as literal text.
		QuantityColumnHeaderKey = "strQty";
		IsPriceColumnEnabled = true;
		IsDiscountColumnVisible = true;
		PerformButtonKey = "strPayment";
	}

	private void InitializeComponent()
	{
		AvaloniaXamlLoader.Load(this);
	}
}
