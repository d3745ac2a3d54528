/*
 * Provides the invoicing screen's view model as a parameterless subclass of
 * AbstractInvoiceViewModel, typed by the application's serialization groups. Every service comes
 * from Splat's current locator at construction. The serialization service is requested twice, and
 * each request is followed by the group it works with: Invoice for the first and Print for the
 * second.
 */
using AxisInfrastructure.Enums;
using AxisInfrastructure.ViewModels.Documents;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using EServiceSerializationGroups = My100R_Avalonia11.Enums.ESerializationGroups;
using EServiceSerializationKeys = AxisInfrastructure.Enums.ESerializationKeys;
using Infrastructure.Extensions;
using BuildingBlocks.Repositories;

namespace My100R_Avalonia11.ViewModels
{
    public class InvoiceViewModel : AbstractInvoiceViewModel<EServiceSerializationGroups>
    {
        /// <summary>
        /// The group arguments are bare positions, so swapping the two serialization pairs or their
        /// groups would hand the base class Print where it expects Invoice. The repositories and
        /// the document, print and dialog services sit between the two pairs.
        /// </summary>
        public InvoiceViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ILoggerService>(),
            Splat.Locator.Current.GetRequiredService<IValidationService>(),
            Splat.Locator.Current.GetRequiredService<ITranslationService>(),
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(),
            Splat.Locator.Current.GetRequiredService<ISerializationService<EServiceSerializationGroups, EServiceSerializationKeys>>(),
            EServiceSerializationGroups.Invoice,
            Splat.Locator.Current.GetRequiredService<IOperationHeaderRepository>(),
            Splat.Locator.Current.GetRequiredService<IDocumentsRepository>(),
            Splat.Locator.Current.GetRequiredService<IDocumentService>(),
            Splat.Locator.Current.GetRequiredService<IPrintService>(),
            Splat.Locator.Current.GetRequiredService<IDialogBoxService>(),
            Splat.Locator.Current.GetRequiredService<ISerializationService<EServiceSerializationGroups, EServiceSerializationKeys>>(),
            EServiceSerializationGroups.Print)
        {
        }
    }
}
