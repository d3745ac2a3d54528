/*
 * Builds the view model for an inventory, or stock-taking, operation. It resolves every dependency
 * of the generic StockTakingViewModel base from the Splat locator, with the base closed over
 * ESerializationGroups and EScalesModels. The argument list has the same shape as the delivery
 * view model, except that the operation's own serialization group is Revision rather than
 * Purchase. Once the base has finished, the constructor adds a default item to the order. No other
 * behavior is defined here.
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
/// Adds nothing to the stock-taking base beyond choosing its generic arguments and supplying the
/// dependencies through a parameterless constructor.
/// </summary>
public class InventoryViewModel : StockTakingViewModel<ESerializationGroups, EScalesModels>
{
    /// <summary>
    /// The base takes these arguments by position, so inserting or reordering one shifts every
    /// later argument. Print follows the scales service, and Revision, ItemsNomenclature and
    /// PartnersNomenclature follow the four serialization services. Every listed type must already
    /// be registered with Locator.Current. Because the base constructor runs first, Order is used
    /// as the base left it, and the default item is added once for each instance.
    /// </summary>
    public InventoryViewModel() :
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
            ESerializationGroups.Revision,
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
