using AxisUnoUI.Enums;

namespace AxisUnoUI.ViewModels
{
    /// <summary>
    /// Binds the shared sale screen to this application's serialization groups and scales models.
    /// </summary>
    public class SaleViewModel : AxisInfrastructure.ViewModels.Operations.SaleViewModel<ESerializationGroups, Telbebex.DeviceService.Enums.EScalesModels>
    {
        /// <summary>
        /// All services and repositories are resolved from the shared locator; the list follows the
        /// base constructor's parameter order.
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
            // A fresh sale screen opens with one default item instead of an empty order.
            Order.AddDefaultItem();
        }
    }
}
