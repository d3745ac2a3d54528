/*
 * Supplies the refund screen's view model by deriving from the shared generic refund view model
 * and fixing its type arguments to this application's serialization groups and the device
 * service's scales models. The parameterless constructor pulls every dependency from
 * Splat.Locator.Current and passes them positionally to the base constructor, together with fixed
 * serialization groups, then calls AddDefaultItem on the inherited Order. All lookups happen
 * during construction, so the locator must already hold these registrations whenever an instance
 * is created; later registrations are not seen by an existing instance.
 */
namespace My100R_Avalonia11.ViewModels.Operations
{
    /// <summary>
    /// Closing the base type over Enums.ESerializationGroups and EScalesModels ties together the
    /// group constants passed below, the serialization service type and the scales service type;
    /// changing either type argument means changing those constructor arguments to match.
    /// </summary>
    public class RefundViewModel : AxisInfrastructure.ViewModels.Operations.RefundViewModel<Enums.ESerializationGroups, Telbebex.DeviceService.Enums.EScalesModels>
    {
        /// <summary>
        /// The constructor takes no parameters, so whoever creates the object passes nothing in.
        /// Each service and repository is looked up through GetRequiredService on the current
        /// locator while the base call's arguments are evaluated, in argument order. The base
        /// constructor matches arguments by position: Print follows the scales service, then come
        /// four lookups of one identical serialization service type, then the Refund,
        /// ItemsNomenclature and PartnersNomenclature groups, then the repositories. Swapping two
        /// arguments of the same type would still compile, so keep this order aligned with the base
        /// signature.
        /// </summary>
        public RefundViewModel()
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
              Enums.ESerializationGroups.Print,
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<Enums.ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<Enums.ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<Enums.ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Infrastructure.Extensions.DependencyResolverExtensions.GetRequiredService<BuildingBlocks.Services.Serialization.ISerializationService<Enums.ESerializationGroups, AxisInfrastructure.Enums.ESerializationKeys>>(Splat.Locator.Current),
              Enums.ESerializationGroups.Refund,
              Enums.ESerializationGroups.ItemsNomenclature,
              Enums.ESerializationGroups.PartnersNomenclature,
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
            // This runs only after the base constructor has finished, so it acts on the Order the
            // base set up, and it runs on every new instance before any caller can reach it.
            Order.AddDefaultItem();
        }
    }
}
