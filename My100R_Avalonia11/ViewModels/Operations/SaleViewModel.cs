/*
 * Supplies the sale screen's view model by closing the shared generic sale view model over this
 * application's serialization groups and the device service's scales models. The parameterless
 * constructor resolves each dependency from Splat.Locator.Current and forwards it by position to
 * the base constructor, along with fixed group values, and then calls AddDefaultItem on the
 * inherited Order. It differs from the refund view model only in its base class and in passing the
 * Sale group where that one passes Refund. Resolution happens at construction, so the
 * registrations must exist before an instance is made.
 */
using My100R_Avalonia11.Enums;

namespace My100R_Avalonia11.ViewModels.Operations
{
    /// <summary>
    /// The type arguments fix which group enum and scales model enum the base class works with, and
    /// they must agree with the ESerializationGroups values and the scales and serialization
    /// service types passed to the base constructor.
    /// </summary>
    public class SaleViewModel : AxisInfrastructure.ViewModels.Operations.SaleViewModel<ESerializationGroups, Telbebex.DeviceService.Enums.EScalesModels>
    {
        /// <summary>
        /// No arguments are needed to create this object, because everything it depends on is
        /// fetched from the current Splat locator as the base call's arguments are evaluated, left
        /// to right. Position is what links each value to its base parameter. Print sits right
        /// after the scales service; the four serialization service lookups of the same type
        /// follow, then Sale, ItemsNomenclature and PartnersNomenclature, then the repositories.
        /// Reordering values of the same type would compile silently, so any edit here has to
        /// follow the base signature.
        /// </summary>
        public SaleViewModel()
        : base(Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<AxisInfrastructure.Services.Configuration.IConfigurationService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Payment.IPaymentService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Logger.IErrorProvider<Infrastructure.Models.Payment.DeviceErrorDescription>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Document.IDocumentService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Search.ISearchService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Models.IModelsService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.DialogBox.IDialogBoxService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Settings.ISettingsService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Logger.ILoggerService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Validation.IValidationService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Translation.ITranslationService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.GlobalEvents.IEventsAggregator>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Printing.IPrintService>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Scales.IScalesService<Telbebex.DeviceService.Enums.EScalesModels>>(Splat.Locator.Current),
              ESerializationGroups.Print,
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              ESerializationGroups.Sale,
              ESerializationGroups.ItemsNomenclature,
              ESerializationGroups.PartnersNomenclature,
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IOperationHeaderRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IStoreRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IPaymentTypesRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IItemRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IItemsCodesRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IItemsGroupRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IVATsRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IPartnerRepository>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Repositories.IPartnersGroupRepository>(Splat.Locator.Current))
        {
            // Because this line runs after the base constructor completes, Order is already in
            // place; every new sale view model gets this call before it is handed to its caller.
            Order.AddDefaultItem();
        }
    }
}
