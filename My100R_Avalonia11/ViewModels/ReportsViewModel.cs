/*
 * Provides the reports screen's view model as a parameterless subclass of
 * AbstractReportsViewModel, typed by the application's serialization groups. Every service is
 * taken from Splat's current locator when an instance is built.
 */
using AxisInfrastructure.ViewModels.Reports;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Report;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using AxisInfrastructure.Enums;
using Infrastructure.Extensions;
using EServiceSerializationGroup = My100R_Avalonia11.Enums.ESerializationGroups;
using EServiceSerializationKeys = AxisInfrastructure.Enums.ESerializationKeys;

namespace My100R_Avalonia11.ViewModels
{
    public class ReportsViewModel : AbstractReportsViewModel<EServiceSerializationGroup>
    {
        /// <summary>
        /// The serialization service is requested twice, and each request is followed by its group:
        /// Report for the first and Print for the second. The reports, document, print and dialog
        /// services sit between them. Because arguments are positional, this order has to stay as
        /// the base constructor declares it.
        /// </summary>
        public ReportsViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ILoggerService>(),
            Splat.Locator.Current.GetRequiredService<IValidationService>(),
            Splat.Locator.Current.GetRequiredService<ITranslationService>(),
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(),
            Splat.Locator.Current.GetRequiredService<ISerializationService<EServiceSerializationGroup, EServiceSerializationKeys>>(),
            EServiceSerializationGroup.Report,
            Splat.Locator.Current.GetRequiredService<IReportsService>(),
            Splat.Locator.Current.GetRequiredService<IDocumentService>(),
            Splat.Locator.Current.GetRequiredService<IPrintService>(),
            Splat.Locator.Current.GetRequiredService<IDialogBoxService>(),
            Splat.Locator.Current.GetRequiredService<ISerializationService<EServiceSerializationGroup, EServiceSerializationKeys>>(),
            EServiceSerializationGroup.Print)
        {
        }
    }
}
