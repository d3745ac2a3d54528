using AxisInfrastructure.ViewModels.Documents;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Splat;
using ESerializationGroups = AxisUnoUI.Enums.ESerializationGroups;
using ESerializationKeys = AxisInfrastructure.Enums.ESerializationKeys;

namespace AxisUnoUI.ViewModels
{
    /// <summary>
    /// Debit note screen, keyed by the DebitNote and Print serialization groups. The main menu opens it
    /// by its full type name.
    /// </summary>
    public class DebitNoteViewModel : AbstractDebitNoteViewModel<ESerializationGroups>
    {
        /// <summary>
        /// Only wires the base class to services from the shared locator: the screen's own
        /// serialization service and group, then the print view's.
        /// </summary>
        public DebitNoteViewModel() : base(
            Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, ESerializationKeys>>(),
            ESerializationGroups.DebitNote,
            Locator.Current.GetRequiredService<IOperationHeaderRepository>(),
            Locator.Current.GetRequiredService<IDocumentsRepository>(),
            Locator.Current.GetRequiredService<IDocumentService>(),
            Locator.Current.GetRequiredService<IPrintService>(),
            Locator.Current.GetRequiredService<IDialogBoxService>(),
            Locator.Current.GetRequiredService<ISerializationService<ESerializationGroups, ESerializationKeys>>(),
            ESerializationGroups.Print)
        {
        }
    }
}
