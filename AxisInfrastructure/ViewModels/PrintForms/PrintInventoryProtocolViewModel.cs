/*
 * Builds the stock-taking protocol on the base that prints a saved operation. The base's Generate
 * sets the customer and a description whose sum comes from DocumentSum, then calls FillLines and
 * Layout. This class overrides all three, so the lines, the total and the layout come from the
 * counted items instead of the operation's order list. Its FillLines sets no VAT records, unlike
 * the base version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Document;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Printing;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Models.Document;
using Telbebex.CommonLibrary.Enums;
using DocVersions = BuildingBlocks.Enums.EDocumentVersionsPrinting;

namespace AxisInfrastructure.ViewModels.PrintForms
{
    /// <summary>
    /// Preview of the stock-taking protocol: per counted item the stock, the counted quantity, the
    /// difference, the price and the difference's value (the 9-column layout).
    /// </summary>
    public class PrintInventoryProtocolViewModel<SG> : PrintPaymentDocumentViewModel<SG> where SG : Enum
    {
        private readonly IList<IAxisPrintItem> printItems;

        public PrintInventoryProtocolViewModel(IDocumentService documentService, ISettingsService settingsService, IPrintService printService,
            ISerializationService<SG, ESerializationKeys> serializationService, SG serializationKey, IDialogBoxService dialogBoxService,
            IEventsAggregator eventsAggregator, ITranslationService translationService, IValidationService validationService,
            IPaymentObject paymentObject, IList<IAxisPrintItem> printItems)
            : base(documentService, settingsService, printService, serializationService, serializationKey, dialogBoxService, eventsAggregator,
                translationService, validationService, paymentObject)
        {
            // The items are copied into a new list before Refresh, so later changes to the
            // caller's list do not alter the protocol.
            this.printItems = printItems.ToList();
            Refresh();
        }

        protected override EDocumentTypes DocumentType => EDocumentTypes.StockTakingProtocol;

        protected override string TitleKey => "strStockTakingProtocol";

        /// <summary>Gets the protocol's total: the value of the differences, as its Amount column sums them.</summary>
        protected override decimal DocumentSum => printItems.Sum(item => (item.Qty - item.BalanceQty) * item.BalancePrice);

        protected override void FillLines()
        {
            TableModel table = new();
            // Nine headers, each localized and typed. The values added per row below follow the
            // same order, so a column added or moved here needs the same change in the row array.
            foreach ((string key, Type type) in new[] { ("strNo", typeof(int)), ("strCode", typeof(string)), ("strName", typeof(string)),
                ("strMeasure", typeof(string)), ("strAvailability", typeof(decimal)), ("strQuantity", typeof(decimal)), ("strDifference", typeof(decimal)),
                ("strPrice", typeof(decimal)), ("strAmount", typeof(decimal)) })
            {
                table.AddColumn(new TableCellModel(translationService.LocalizeDocument(key), type));
            }

            // Row numbers start at 1 because the counter is incremented before it is printed.
            int number = 0;
            foreach (IAxisPrintItem item in printItems ?? new List<IAxisPrintItem>())
            {
                // Difference is counted minus stock, and its value uses the stock price: counted 8
                // against stock 10 at 2.50 gives a difference of -2 and an amount of -5.00.
                // DocumentSum adds these same products.
                decimal difference = item.Qty - item.BalanceQty;
                table.AddRow(new[]
                {
                    (++number).ToString(), item.Item?.Code ?? string.Empty, item.Item?.Name ?? string.Empty, item.Item?.Measure ?? string.Empty,
                    Qty(item.BalanceQty), Qty(item.Qty), Qty(difference), Price(item.BalancePrice), Price(difference * item.BalancePrice)
                });
            }

            documentService.ItemsData = table;
        }

        protected override bool Layout(DocVersions version) => documentService.GenerateStockTakingProtocol(version);
    }
}
