/*
 * Base view model for the print previews that derived screens supply with document content. The
 * constructor restores the last used printer from the serialization store and takes the starting
 * orientation from the document service. It then subscribes so that a change of orientation,
 * format or document version calls Refresh. Refresh writes the page settings into the document
 * service, asks the derived Generate to build the document and turns the rendered pages into
 * bitmaps. Export and print save the current layout from the same document service, and closing
 * the view stores the selected printer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Avalonia.Media.Imaging;
using AvaloniaControls11.Controls.PrintForm.Models;
using AxisInfrastructure.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.Document;
using Infrastructure.Services.DialogBox;
using Infrastructure.Services.Document;
using ReactiveUI;
using Telbebex.CommonLibrary.Enums;
using PrintVersions = AvaloniaControls11.Controls.PrintForm.Enums.EDocumentVersionsPrinting;
using DocVersions = BuildingBlocks.Enums.EDocumentVersionsPrinting;

namespace AxisInfrastructure.ViewModels.PrintForms
{
    /// <summary>
    /// Base of the print previews: lays the document out through <see cref="IDocumentService"/>, shows
    /// its pages, exports it to PDF and prints it on the chosen printer (which is remembered).
    /// Each preview fills the document's lines, data and VAT and names its layout.
    /// </summary>
    /// <typeparam name="SG">Serialization groups of the program.</typeparam>
    public abstract class AbstractPrintFormViewModel<SG> : BasePrintViewModel where SG : Enum
    {
        /// <summary>
        /// Shared with the derived classes: Generate fills this service, and Refresh, ShowPages,
        /// export and print all act on whatever layout it last produced.
        /// </summary>
        protected readonly IDocumentService documentService;
        protected readonly ISettingsService settingsService;
        protected readonly IPrintService printService;
        protected readonly ISerializationService<SG, ESerializationKeys> serializationService;
        protected readonly IDialogBoxService dialogBoxService;
        protected readonly IEventsAggregator eventsAggregator;
        protected readonly ITranslationService translationService;
        protected readonly IValidationService validationService;

        protected AbstractPrintFormViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService, bool isDocumentVersionsVisible)
            : base(printService?.GetPrinters()?.ToList() ?? new List<string>(), isDocumentVersionsVisible, () => { }, () => { })
        {
            this.documentService = documentService;
            this.settingsService = settingsService;
            this.printService = printService;
            this.serializationService = serializationService;
            this.dialogBoxService = dialogBoxService;
            this.eventsAggregator = eventsAggregator;
            this.translationService = translationService;
            this.validationService = validationService;
            ExportDocumentCommand = ReactiveCommand.Create(ExportDocument, IsExportDocumentCommandAvailable);
            PrintDocumentCommand = ReactiveCommand.Create(PrintDocument, IsPrintDocumentCommandAvailable);

            // Loads the stored data for this key before the last printer is read from it.
            serializationService?.InitSerializationData(serializationKey);
            string printer = serializationService?[ESerializationKeys.LastSelectedPrinter].Value;
            // A stored printer that is no longer listed, or none stored (null), falls back to the
            // first printer, or to null when no printers exist.
            SelectedPrinter = Printers.Contains(printer) ? printer : Printers.FirstOrDefault();
            // The preview starts in the orientation the screen gave the document (reports: landscape).
            SelectedPageOrientation = PageOrientations.FirstOrDefault(o => o.Type == documentService?.PageParameters?.PageOrientation) ?? SelectedPageOrientation;
            // The subscription comes after the initial selections are made, so construction itself
            // triggers no layout. A printer change does not re-lay the document.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName is nameof(SelectedPageOrientation) or nameof(SelectedPageFormat) or nameof(SelectedDocumentVersion))
                {
                    Refresh();
                }
            };
        }

        /// <summary>Gets whether the last layout succeeded.</summary>
        public bool IsGenerated { get; private set; }

        /// <summary>Lays the document out again and shows its pages.</summary>
        public void Refresh()
        {
            try
            {
                if (documentService.PageParameters is not null)
                {
                    // With no orientation selected, the current one is kept. The format is only
                    // overwritten when one is selected.
                    documentService.PageParameters.PageOrientation = SelectedPageOrientation?.Type ?? documentService.PageParameters.PageOrientation;
                    if (SelectedPageFormat is not null)
                    {
                        documentService.PageParameters.PageFormat = SelectedPageFormat.Type;
                    }
                }

                IsGenerated = Generate(ToDocumentVersion(SelectedDocumentVersion?.Type ?? PrintVersions.Original));
                if (IsGenerated)
                {
                    ShowPages();
                }
            }
            catch (Exception exception)
            {
                // Any failure, from the page settings, Generate or rendering, only clears
                // IsGenerated and goes to the debug output. UpdatePages is not called, so the
                // previously shown pages remain.
                IsGenerated = false;
                System.Diagnostics.Debug.WriteLine(exception);
            }
        }

        /// <summary>Fills the document service with the document and lays it out.</summary>
        /// <param name="version">Original, copy, or both.</param>
        protected abstract bool Generate(DocVersions version);

        /// <summary>Lines as the 8-column layout prints them: number, code, name, measure, quantity, price, discount, amount.</summary>
        protected ITable CreateLinesTable(IEnumerable<IBaseOperationDetails> lines)
        {
            TableModel table = new();
            foreach ((string key, Type type) in new[] { ("strNo", typeof(int)), ("strCode", typeof(string)), ("strName", typeof(string)),
                ("strMeasure", typeof(string)), ("strQuantity", typeof(decimal)), ("strPrice", typeof(decimal)), ("strDiscount", typeof(decimal)),
                ("strAmount", typeof(decimal)) })
            {
                // Column headers are localized from their keys, and each column carries the value
                // type of its cells.
                table.AddColumn(new TableCellModel(translationService.LocalizeDocument(key), type));
            }

            // Numbering restarts at 1 on each call and follows the order of the given lines.
            int number = 0;
            foreach (IBaseOperationDetails line in lines ?? Enumerable.Empty<IBaseOperationDetails>())
            {
                // A line without an item prints empty code, name and measure. The discount uses
                // the price format.
                table.AddRow(new[]
                {
                    (++number).ToString(), line.Item?.Code ?? string.Empty, line.Item?.Name ?? string.Empty, line.Item?.Measure ?? string.Empty,
                    Qty(line.Qty), Price(line.Price), Price(line.Discount), Price(line.Amount)
                });
            }

            return table;
        }

        /// <summary>Gives the document service one VAT record per rate: base and VAT of the lines at that rate.</summary>
        protected void AddVATRecords(IEnumerable<IBaseOperationDetails> lines)
        {
            // Lines are grouped by their item's VAT rate, and a line with no item or VAT group
            // counts at rate 0. Null lines add no records.
            foreach (IGrouping<decimal, IBaseOperationDetails> rate in (lines ?? Enumerable.Empty<IBaseOperationDetails>()).GroupBy(l => l.Item?.VATGroup?.Value ?? 0M))
            {
                // The amounts include VAT: its part is amount * rate / (100 + rate), as the reports count it.
                decimal amount = Math.Round(rate.Sum(l => l.Amount), 2);
                // Example: lines totalling 120.00 at rate 20 give vat = 120 * 20 / 120 = 20.00.
                // The base is then found by subtraction, 100.00, so base plus VAT always equals
                // the rounded amount.
                decimal vat = Math.Round(amount * rate.Key / (100M + rate.Key), 2);
                decimal vatBase = amount - vat;
                // The model takes the rate as float and the sums as double, so the decimal values
                // are converted here.
                documentService.AddNewVATRecord(new DocumentVATModel((float)rate.Key, (double)vatBase, (double)vat));
            }
        }

        /// <summary>Formats a quantity the way the settings ask.</summary>
        protected string Qty(decimal value) => value.ToString(settingsService.QtyFormat, CultureInfo.CurrentCulture);

        /// <summary>Formats a price or an amount the way the settings ask.</summary>
        protected string Price(decimal value) => value.ToString(settingsService.PriceFormat, CultureInfo.CurrentCulture);

        /// <inheritdoc/>
        protected override void CloseView()
        {
            // The printer is only written back when both the store and a selection exist. Update
            // persists the change.
            if (serializationService is not null && SelectedPrinter is not null)
            {
                serializationService[ESerializationKeys.LastSelectedPrinter].Value = SelectedPrinter;
                serializationService.Update();
            }

            base.CloseView();
        }

        /// <summary>
        /// Any value not listed, Original included, maps to Single.
        /// </summary>
        private static DocVersions ToDocumentVersion(PrintVersions version) => version switch
        {
            PrintVersions.Copy => DocVersions.CopyOriginal,
            PrintVersions.OriginalAndCopy => DocVersions.OriginalCopyCopy,
            PrintVersions.OriginalAndTwoCopies => DocVersions.OriginalCopyCopyCopy,
            PrintVersions.TrainingOriginal => DocVersions.TrainingOriginal,
            PrintVersions.TrainingCopy => DocVersions.TrainingCopy,
            _ => DocVersions.Single,
        };

        private void ShowPages()
        {
            List<Bitmap> pages = new();
            // A null image list yields no pages, and the resulting empty list is still passed on.
            foreach (Stream page in documentService.ConvertDocumentToImageList() ?? new List<Stream>())
            {
                // Rewinds each stream so the bitmap decodes from its first byte.
                page.Position = 0;
                pages.Add(new Bitmap(page));
            }

            UpdatePages(pages);
        }

        private async void ExportDocument()
        {
            // Cancelling the dialog gives a null or empty path, and then nothing is saved.
            string? path = await dialogBoxService.ShowSaveFileDialogAsync(FileFilterModel.GetPDFFileFilters());
            if (!string.IsNullOrEmpty(path))
            {
                documentService.SaveDocument(path);
            }
        }

        private async void PrintDocument()
        {
            // Each print writes the current layout to a new uniquely named PDF in the temp folder
            // and sends that file to the selected printer with the chosen number of copies.
            string path = Path.Combine(Path.GetTempPath(), $"print_{Guid.NewGuid():N}.pdf");
            documentService.SaveDocument(path);
            await printService.PrintAsync(path, SelectedPrinter, CountOfCopies);
        }
    }
}
