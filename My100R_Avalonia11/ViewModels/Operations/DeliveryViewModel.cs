/*
 * Builds the view model for a delivery operation. It resolves every dependency of the generic
 * PurchaseViewModel base from the Splat locator, with the base closed over ESerializationGroups
 * and EScalesModels. The base receives general services first, then a print group, four
 * serialization services and three more groups, and finally nine repositories. Once the base has
 * finished, the constructor seeds the order with a default item. Everything else the screen does
 * is inherited unchanged.
 */
using AxisInfrastructure.Services.Configuration;
using AxisInfrastructure.ViewModels.Operations;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Serialization;
using Infrastructure.Extensions;
using Telbebex.DeviceService.Enums;
using My100R_Avalonia11.Enums;
using Splat;

namespace My100R_Avalonia11.ViewModels.Operations;

/// <summary>
/// Declares no members of its own. It only fixes the generic arguments and the constructor wiring
/// for the purchase base, so any change in behavior belongs in the base class.
/// </summary>
public class DeliveryViewModel : PurchaseViewModel<ESerializationGroups, EScalesModels>
{
    /// <summary>
    /// Arguments are positional, so their order must match the base signature. Print is the group
    /// passed right after the scales service, and Purchase, ItemsNomenclature and
    /// PartnersNomenclature come after the four identical serialization lookups. Each type has to
    /// be registered in Locator.Current before this view model is created. C# runs the base
    /// constructor before this body, so AddDefaultItem works on the Order the base built, and it
    /// runs once per new instance.
    /// </summary>
    public DeliveryViewModel() :
        base(Locator.Current.GetRequiredService<IConfigurationService>(),
            Locator.Current.GetRequiredService<IDocumentService>(),
            Locator.Current.GetRequiredService<ISearchService>(),
            Locator.Current.GetRequiredService<IModelsService>(),
            Locator.Current.GetRequiredService<IDialogBoxService>(),
            Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IPrintService>(),
            Locator.Current.GetRequiredService<IScalesService<EScalesModels>>(),
            ESerializationGroups.Print,
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(),
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(),
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(),
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(),
            ESerializationGroups.Purchase,
            ESerializationGroups.ItemsNomenclature,
            ESerializationGroups.PartnersNomenclature,
            Locator.Current.GetRequiredService<IOperationHeaderRepository>(),
            Locator.Current.GetRequiredService<IStoreRepository>(),
            Locator.Current.GetRequiredService<IPaymentTypesRepository>(),
            Locator.Current.GetRequiredService<IItemRepository>(),
            Locator.Current.GetRequiredService<IItemsCodesRepository>(),
            Locator.Current.GetRequiredService<IItemsGroupRepository>(),
            Locator.Current.GetRequiredService<IVATsRepository>(),
            Locator.Current.GetRequiredService<IPartnerRepository>(),
            Locator.Current.GetRequiredService<IPartnersGroupRepository>())
    {
        // Added default item after initialization Order
        Order.AddDefaultItem();
    }
}
