/*
 * Turns a report's columns and rows into a table for the document service and lays it out as a
 * report. Generate adds one column per report column, then one row per item of the data rows
 * followed by the summary rows. Format reads each cell from the item's public property named by
 * the column's data key. Generate then sets the column widths and a description that carries the
 * report name, the date and account descriptions, and a zero sum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AxisInfrastructure.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Report;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.Document;
using Infrastructure.Services.Document;
using Telbebex.CommonLibrary.Enums;
using DocVersions = BuildingBlocks.Enums.EDocumentVersionsPrinting;

namespace AxisInfrastructure.ViewModels.PrintForms
{
    /// <summary>
    /// Preview of a report: its name and filters head the page, then one column per report column
    /// (widths in proportion, a column of undefined width counts as 2), the rows and the summary rows.
    /// </summary>
    public class PrintReportViewModel<SG> : AbstractPrintFormViewModel<SG> where SG : Enum
    {
        private readonly string reportName;
        private readonly string dateDescription;
        private readonly string acctDescription;
        private readonly IList<IReportDataModel> columns;
        private readonly IEnumerable source;
        private readonly IEnumerable summary;

        public PrintReportViewModel(IDocumentService documentService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService,
            ISettingsService settingsService, string reportName, string dateDescription, string acctDescription,
            ObservableCollection<IReportDataModel> columns, IEnumerable? source, IEnumerable? summary)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, false)
        {
            // Null arguments become empty strings and empty sequences, so Generate never checks
            // for them; with no columns the table has no columns and its rows have no cells.
            this.reportName = reportName ?? string.Empty;
            this.dateDescription = dateDescription ?? string.Empty;
            this.acctDescription = acctDescription ?? string.Empty;
            // The columns are copied, so changes to the observable collection after construction
            // do not reach the preview.
            this.columns = columns?.ToList() ?? new List<IReportDataModel>();
            this.source = source ?? Array.Empty<object>();
            this.summary = summary ?? Array.Empty<object>();
            Refresh();
        }

        protected override bool Generate(DocVersions version)
        {
            TableModel table = new();
            foreach (IReportDataModel column in columns)
            {
                table.AddColumn(new TableCellModel(translationService.LocalizeDocument(column.HeaderKey), column.ContentType ?? typeof(string)));
            }

            // Summary rows are appended after the data rows and formatted the same way. Property
            // lookup uses each row's own runtime type, so the two sequences may hold different
            // types with the same property names.
            foreach (object row in source.Cast<object>().Concat(summary.Cast<object>()))
            {
                table.AddRow(columns.Select(c => Format(row, c.DataKey)).ToArray());
            }

            documentService.ItemsData = table;
            // A width is the column's width divided by 50, and an undefined (NaN) or non-positive
            // width counts as 2. Widths of 100, 150 and NaN give 2, 3 and 2, so an undefined width
            // equals a column 100 wide.
            documentService.ItemsTableColumnsWidth = columns.Select(c => double.IsNaN(c.ColumnWidth) || c.ColumnWidth <= 0 ? 2d : c.ColumnWidth / 50d).ToArray();
            // The report name, the date description and the account description fill the slots
            // where the operation previews put the number, the title and the USN; the payment is
            // Unknown and the sum is zero.
            documentService.DocumentDescription = new DocumentDescriptionModel(EDocumentTypes.Report, reportName, DateTime.Now,
                EDocumentAuthenticities.Original, dateDescription, acctDescription, DateTime.Now, EPaymentTypes.Unknown, string.Empty, DateTime.Now,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0M, settingsService);
            return documentService.GenerateReport();
        }

        private string Format(object row, string dataKey)
        {
            // A null row, a null or missing property name and a null value all print as an empty
            // string.
            object? value = row?.GetType().GetProperty(dataKey ?? string.Empty, BindingFlags.Public | BindingFlags.Instance)?.GetValue(row);
            // Decimal and double use the price format and the current culture, and DateTime uses
            // the date format. Any other type, integers included, falls back to ToString.
            return value switch
            {
                null => string.Empty,
                decimal number => number.ToString(settingsService.PriceFormat, CultureInfo.CurrentCulture),
                double number => number.ToString(settingsService.PriceFormat, CultureInfo.CurrentCulture),
                DateTime date => date.ToString(settingsService.DateFormat, CultureInfo.CurrentCulture),
                _ => value.ToString()
            };
        }
    }
}
