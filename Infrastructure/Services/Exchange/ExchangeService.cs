/*
 * Exports the operations of a date and number range to one of four exchange formats, and imports
 * two file formats back into the database as sales. GetDataForExportAsync reads the operations
 * once from the operation repository, hands them to one builder per format, and records the export
 * only when that builder returns text; any exception turns into InvalidData. SaveImportedData
 * hands the file to one of two importers. Each importer parses the file, checks every operation
 * type before anything is written, then finds or adds the items and partners, and writes the
 * operations with numbers from GetNextAcctAsync. Progress and refusals go out through the
 * ExchangeDataStatus event, and a currency rate comes from a subscriber of GetCurrencyRateAsync.
 * The static helpers Rate, LineAmount, LineVAT and Gross keep line amounts and VAT the same in
 * every format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Exchange;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Search;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Rules.Exchange;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using Telbebex.ExchangeDataService;
using Telbebex.ExchangeDataService.Enums;
using Telbebex.ExchangeDataService.Models;
using Telbebex.ExchangeDataService.Models.Auditor;
using Telbebex.ExchangeDataService.Models.OtherApp;
using Telbebex.ExchangeDataService.Models.WarehousePro;
using DeltaPro = Telbebex.ExchangeDataService.Models.DeltaPro;
using OtherAppRow = Telbebex.ExchangeDataService.Models.OtherApp.OperationRowModel;
using WarehouseOperation = Telbebex.ExchangeDataService.Models.WarehousePro.OperationModel;
using WarehouseProduct = Telbebex.ExchangeDataService.Models.WarehousePro.ProductModel;
using WarehousePartner = Telbebex.ExchangeDataService.Models.WarehousePro.PartnerModel;

namespace Infrastructure.Services.Exchange
{
    /// <summary>
    /// Export of the operations of a period and number range to the exchange formats (Delta Pro text,
    /// NAP audit XML, the other-application text, Warehouse Pro XML) and import of other-application
    /// text and Warehouse Pro files as sales, with their items and partners. Exports are recorded in
    /// the exchange repository; progress and errors are reported through <see cref="ExchangeDataStatus"/>.
    /// </summary>
    public class ExchangeService : IExchangeService
    {
        #region Variables

        /// <summary>
        /// Result of an export that the data or the settings refused.
        /// </summary>
        public const string InvalidData = "Invalid data!";

        /// <summary>
        /// Id 1 serves as the default: the group that new items and partners join, and the partner
        /// that Warehouse Pro export replaces with the company from the settings.
        /// </summary>
        private const int BaseRecordId = 1;
        /// <summary>
        /// Measure given to other-application items and to any new item whose file gives no
        /// measure.
        /// </summary>
        private const string DefaultMeasure = "pcs.";

        /// <summary>
        /// loggerService, translationService and searchService are null-checked before each use.
        /// The repositories, modelsService and, on the export and currency paths, settingsService
        /// are used directly, so they must be set.
        /// </summary>
        private readonly ISettingsService settingsService;
        private readonly IExchangeRepository exchangeRepository;
        private readonly ISearchService searchService;
        private readonly IOperationHeaderRepository operationHeaderRepository;
        private readonly IVATsRepository vATsRepository;
        private readonly IPaymentTypesRepository paymentTypesRepository;
        private readonly ITranslationService translationService;
        private readonly ILoggerService loggerService;
        private readonly IItemRepository itemRepository;
        private readonly IPartnerRepository partnerRepository;
        private readonly IItemsGroupRepository itemsGroupRepository;
        private readonly IPartnersGroupRepository partnersGroupRepository;
        private readonly IModelsService modelsService;
        private readonly IDialogBoxService dialogBoxService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeService"/> class.
        /// </summary>
        public ExchangeService(ISettingsService settingsService, IExchangeRepository exchangeRepository, ISearchService searchService,
            IOperationHeaderRepository operationHeaderRepository, IVATsRepository vATsRepository, IPaymentTypesRepository paymentTypesRepository,
            ITranslationService translationService, ILoggerService loggerService, IItemRepository itemRepository, IPartnerRepository partnerRepository,
            IItemsGroupRepository itemsGroupRepository, IPartnersGroupRepository partnersGroupRepository, IModelsService modelsService,
            IDialogBoxService dialogBoxService)
        {
            this.settingsService = settingsService;
            this.exchangeRepository = exchangeRepository;
            this.searchService = searchService;
            this.operationHeaderRepository = operationHeaderRepository;
            this.vATsRepository = vATsRepository;
            this.paymentTypesRepository = paymentTypesRepository;
            this.translationService = translationService;
            this.loggerService = loggerService;
            this.itemRepository = itemRepository;
            this.partnerRepository = partnerRepository;
            this.itemsGroupRepository = itemsGroupRepository;
            this.partnersGroupRepository = partnersGroupRepository;
            this.modelsService = modelsService;
            this.dialogBoxService = dialogBoxService;
        }

        #endregion

        #region Events

        /// <inheritdoc/>
        public event Action<string> ExchangeDataStatus;

        /// <inheritdoc/>
        public event Func<string, Task<decimal>> GetCurrencyRateAsync;

        #endregion

        #region Public methods

        /// <summary>
        /// The operations of the days from <paramref name="dateFrom"/> to <paramref name="dateTo"/>
        /// (and of the number range, where a bound is above 0) in the format of the exchange: empty
        /// when there are none, <see cref="InvalidData"/> when the format refuses them (the reason is
        /// reported through <see cref="ExchangeDataStatus"/>).
        /// </summary>
        public async Task<string> GetDataForExportAsync(EExchanges exchange, long acctFrom, long acctTo, DateTime dateFrom, DateTime dateTo, string appName, string appKey)
        {
            // Any exception thrown while reading, building or recording ends in the catch below.
            // The caller then gets InvalidData rather than an exception.
            try
            {
                Status("msgReadingDataFromDatabase");
                // The upper bound is the last tick of dateTo's day, so a dateTo at any time of day
                // covers the whole day; dateFrom is cut to midnight. A null result becomes an
                // empty list, so each builder sees no operations and returns an empty string.
                IList<IBaseOperationHeader> operations = await operationHeaderRepository.GetOperationsAsync(dateFrom.Date, dateTo.Date.AddDays(1).AddTicks(-1), acctFrom, acctTo)
                    ?? new List<IBaseOperationHeader>();

                // Each exchange value maps to one builder: Telbebex to Delta Pro text, NAP to
                // audit XML, OtherApp to the other-application text, EDelta to Warehouse Pro. Any
                // other value throws NotSupportedException, which the catch turns into
                // InvalidData.
                string data = exchange switch
                {
                    EExchanges.Telbebex => await ExportToDeltaProAsync(operations),
                    EExchanges.NAP => await ExportToAuditorAsync(operations, dateFrom, dateTo),
                    EExchanges.OtherApp => await ExportToOtherAppAsync(operations),
                    EExchanges.EDelta => await ExportToWarehouseProAsync(operations, appName, appKey),
                    _ => throw new NotSupportedException(exchange.ToString())
                };

                // An empty string means there was nothing to export, and it leaves no exchange
                // record. A non-empty result is recorded with its range and application data
                // before it is returned.
                if (!string.IsNullOrEmpty(data))
                {
                    // If recording fails, the export text already built is dropped, and the catch
                    // returns InvalidData.
                    await exchangeRepository.AddExchangeAsync(new ExchangeRecord
                    {
                        ExchangeType = (int)exchange,
                        DateFrom = dateFrom,
                        DateTo = dateTo,
                        AcctFrom = acctFrom,
                        AcctTo = acctTo,
                        AppName = appName ?? string.Empty,
                        AppKey = appKey ?? string.Empty
                    });
                }

                return data;
            }
            catch (Exception ex)
            {
                // Both the logger and the event may be absent; the status text is the localized
                // prefix followed by the exception message.
                loggerService?.RegisterError(this, ex, nameof(GetDataForExportAsync));
                ExchangeDataStatus?.Invoke($"{Localize("msgInvalidExportData")}: {ex.Message}");
                return InvalidData;
            }
        }

        /// <summary>
        /// The scheme of an import format (empty, with the reason reported, for other exchanges).
        /// </summary>
        public Task<string> GetSchemeAsync(EExchanges exchange)
        {
            // Builds the scheme synchronously and wraps it in a completed task. A failure is
            // reported through the event with its bare message, without logging.
            try
            {
                return Task.FromResult(ExchangeData.GetImportSchema(exchange));
            }
            catch (Exception ex)
            {
                ExchangeDataStatus?.Invoke(ex.Message);
                return Task.FromResult(string.Empty);
            }
        }

        /// <summary>
        /// Imports an other-application text file or a Warehouse Pro file: its items and partners
        /// that the database doesn't hold are added, its operations are written as sales with the
        /// next numbers. A file that can't be read, or holds an operation type the import doesn't
        /// support, is refused as a whole.
        /// </summary>
        public async Task SaveImportedData(EExchanges exchange, string filePath)
        {
            try
            {
                Status("msgReadingDataFromFile");
                // MIDeltaPro goes to the other-application importer and SkladPro to the Warehouse
                // Pro importer. Any other value throws into the catch, which reports an import
                // error.
                int count = exchange switch
                {
                    EExchanges.MIDeltaPro => await ImportFromOtherAppAsync(filePath),
                    EExchanges.SkladPro => await ImportFromWarehouseProAsync(filePath),
                    _ => throw new NotSupportedException(exchange.ToString())
                };

                // An importer returns -1 after it has reported its own reason for refusing or
                // cancelling. The finish message with the count is sent only for 0 or more.
                if (count >= 0)
                {
                    ExchangeDataStatus?.Invoke($"{Localize("msgImportIsFinished")}: {count}");
                }
            }
            catch (Exception ex)
            {
                loggerService?.RegisterError(this, ex, nameof(SaveImportedData));
                ExchangeDataStatus?.Invoke($"{Localize("msgImportError")}: {ex.Message}");
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Sale, refund and purchase operations are mapped to Delta Pro types: card sales become
        /// Electronic_Payment, other sales SaleReport_Want_23115, refunds Return, and purchases
        /// stay Purchase. Other types, and operations without lines, are skipped.
        /// </summary>
        private static Task<string> ExportToDeltaProAsync(IList<IBaseOperationHeader> operations)
        {
            var model = new DeltaPro.OperationModel();
            foreach (IBaseOperationHeader operation in operations)
            {
                EOperTypes? operType = operation.OperType switch
                {
                    EOperTypes.Sale => operation.PaymentType == EPaymentTypes.Card ? EOperTypes.Electronic_Payment : EOperTypes.SaleReport_Want_23115,
                    EOperTypes.Refund => EOperTypes.Return,
                    EOperTypes.Purchase => EOperTypes.Purchase,
                    _ => null
                };
                if (operType is null || operation.Details is null || operation.Details.Count == 0)
                {
                    continue;
                }

                // Each operation becomes one item. PaymentInCash holds the operation's gross
                // amount for cash payments and 0 for every other payment type.
                var item = new DeltaPro.OperationItemModel { PaymentInCash = operation.PaymentType == EPaymentTypes.Cash ? Gross(operation) : 0m };
                // One row is written for each VAT rate in the operation. Example: lines of 12.00
                // at 20% and 5.00 at 9% give two rows; the 20% row has TransactionSum 12.00,
                // TransactionVATSum 12 * 20 / 120 = 2.00, and TransactionVatValue 0.20.
                foreach (IGrouping<decimal, IBaseOperationDetails> vatGroup in operation.Details.GroupBy(Rate))
                {
                    // The partner fields are null when the operation has no partner. Bank data
                    // joins the bank name and IBAN with a space and leaves out empty parts.
                    item.Operation.Add(new DeltaPro.OperationRowModel
                    {
                        OperType = operType.Value,
                        Acct = (ulong)operation.Acct,
                        Date = operation.Date,
                        TransactionSum = Math.Round(vatGroup.Sum(LineAmount), 2),
                        TransactionVATSum = Math.Round(vatGroup.Sum(LineVAT), 2),
                        TransactionVatValue = vatGroup.Key / 100m,
                        PartnerName = operation.Partner?.Name,
                        PartnerPrincipal = operation.Partner?.Principal,
                        PartnerCity = operation.Partner?.City,
                        PartnerAddress = operation.Partner?.Address,
                        PartnerVATNumber = operation.Partner?.VATNumber,
                        PartnerTaxNumber = operation.Partner?.TaxNumber,
                        PartnerBankData = string.Join(" ", new[] { operation.Partner?.BankName, operation.Partner?.IBAN }.Where(s => !string.IsNullOrEmpty(s)))
                    });
                }

                model.Add(item);
            }

            // With no operation left, no Delta Pro text is built, so the caller records no export.
            return model.Any() ? ExchangeData.ExportToDeltaProAsync(model) : Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Only sales and refunds go into the audit file; operations of any other type are ignored.
        /// </summary>
        private async Task<string> ExportToAuditorAsync(IList<IBaseOperationHeader> operations, DateTime dateFrom, DateTime dateTo)
        {
            List<IBaseOperationHeader> sales = operations.Where(o => o.OperType == EOperTypes.Sale).ToList();
            List<IBaseOperationHeader> refunds = operations.Where(o => o.OperType == EOperTypes.Refund).ToList();
            // With neither sales nor refunds there is nothing to report, and the empty string
            // stops the export from being recorded.
            if (sales.Count == 0 && refunds.Count == 0)
            {
                return string.Empty;
            }

            // A refund names the order it refunds: the sale with its unique sale number.
            IList<IBaseOperationHeader> refundedSales = refunds.Count == 0 ? new List<IBaseOperationHeader>()
                : await operationHeaderRepository.GetOperationsAsync(DateTime.MinValue, dateTo.Date.AddDays(1).AddTicks(-1), 0, 0);

            // The header values come from the settings; a missing setting gives an empty string.
            // The shop type is parsed ignoring case and falls back to the enum's default. Month
            // and year are taken from dateFrom alone, so a range over several months is filed
            // under its first month.
            var model = new AuditorModel
            {
                TaxNumber = Setting(ESettingKeys.COMPANY_TAXNUMBER),
                UniqueShopNumber = Setting(ESettingKeys.OnlineShopNumber),
                ShopType = Enum.TryParse(Setting(ESettingKeys.OnlineShopType), true, out EOnlineShopTypes shopType) ? shopType : default(EOnlineShopTypes),
                DomainName = Setting(ESettingKeys.OnlineShopDomainName),
                CreationDate = DateTime.Now,
                Month = Formatted(2, (ulong)dateFrom.Month),
                Year = Formatted(4, (ulong)dateFrom.Year)
            };

            foreach (IBaseOperationHeader sale in sales)
            {
                // The document number is the receipt number when it is above 0, otherwise the
                // operation number. Card maps to Debit, bank transfer to
                // ТransferTo_FinTransaction, cash stays Cash, and any other type becomes Another.
                // The unique sale number is the financial transaction number.
                var order = new Operation
                {
                    Acct = (ulong)sale.Acct,
                    AcctDate = sale.Date,
                    DocumentNumber = (ulong)(sale.ReceiptNumber > 0 ? sale.ReceiptNumber : sale.Acct),
                    DocumentDate = sale.Date,
                    PaymentMethod = sale.PaymentType switch
                    {
                        EPaymentTypes.Cash => EPaymentTypes.Cash,
                        EPaymentTypes.Card => EPaymentTypes.Debit,
                        EPaymentTypes.BankTransfer => EPaymentTypes.ТransferTo_FinTransaction,
                        _ => EPaymentTypes.Another
                    },
                    FinancialTransactionNumber = sale.USN ?? string.Empty
                };
                // A sale without lines writes an order with no products.
                foreach (IBaseOperationDetails line in sale.Details ?? new List<IBaseOperationDetails>())
                {
                    // The net of a line is its amount after discount minus the VAT in it. Example:
                    // 12.00 at 20% holds 2.00 VAT, so net is 10.00; with quantity 4 the unit price
                    // is 2.50. A quantity of 0 gives price 0 rather than a division by zero.
                    decimal net = Math.Round(LineAmount(line) - LineVAT(line), 2);
                    order.Products.Add(new Goods
                    {
                        Name = line.Item?.Name,
                        Quantity = line.Qty,
                        Price = line.Qty == 0 ? 0m : Math.Round(net / line.Qty, 2),
                        VATRate = (uint)Rate(line),
                        TotalVATValue = Math.Round(LineVAT(line), 2),
                        Sum = net
                    });
                }

                // Order VAT is the sum of the unrounded line VATs, rounded once. Sum is the
                // rounded gross minus that VAT, so TotalSum equals the rounded gross. Example:
                // 12.00 at 20% and 5.00 at 9% give VAT 2.00 + 0.4128 = 2.41, Sum 14.59 and
                // TotalSum 17.00. Discount is 0 because line amounts are already after discount.
                decimal vat = Math.Round(sale.Details?.Sum(LineVAT) ?? 0m, 2);
                order.Sum = Math.Round(Gross(sale), 2) - vat;
                order.Discount = 0m;
                order.VATSum = vat;
                order.TotalSum = (decimal)order.Sum + vat;
                model.Operations.Add(order);
            }

            // A refund carries the number of the sale with the same unique sale number. That sale
            // is looked up among every operation up to the end of dateTo. If the refund has no
            // unique sale number, or no sale matches, the refund's own number is used.
            foreach (IBaseOperationHeader refund in refunds)
            {
                model.Refunds.Add(new Refund
                {
                    Acct = (ulong)(refundedSales.FirstOrDefault(o => o.OperType == EOperTypes.Sale && !string.IsNullOrEmpty(refund.USN) && o.USN == refund.USN)?.Acct ?? refund.Acct),
                    TotalSumRefund = Math.Round(Gross(refund), 2),
                    DateRefund = refund.Date,
                    PaymentType = refund.PaymentType switch
                    {
                        EPaymentTypes.Cash => EPaymentTypes.Cash,
                        EPaymentTypes.Card => EPaymentTypes.Debit,
                        EPaymentTypes.BankTransfer => EPaymentTypes.ТransferTo_FinTransaction,
                        _ => EPaymentTypes.Another
                    }
                });
            }

            // The refund count and total are taken from the refunds just added, so they always
            // agree with the list.
            model.CountReturn = model.Refunds.Count;
            model.TotalSumRefund = model.Refunds.Sum(r => (decimal)r.TotalSumRefund);
            return await ExchangeData.ExportToAuditorAsync(model);
        }

        /// <summary>
        /// Only sales with lines are exported, one entry per operation number and one row per line.
        /// The row carries the stored unit price before discount, and the partner data is repeated
        /// on every row. Writing through the indexer replaces an earlier entry with the same
        /// number.
        /// </summary>
        private static Task<string> ExportToOtherAppAsync(IList<IBaseOperationHeader> operations)
        {
            var model = new OperationDataModel();
            foreach (IBaseOperationHeader sale in operations.Where(o => o.OperType == EOperTypes.Sale && o.Details?.Count > 0))
            {
                model.ExchangeData[(int)sale.Acct] = sale.Details.Select(line => new OtherAppRow
                {
                    Acct = (int)sale.Acct,
                    ProductBarcode = line.Item?.Barcode ?? string.Empty,
                    ProductName = line.Item?.Name ?? string.Empty,
                    Qtty = (double)line.Qty,
                    Price = (double)line.Price,
                    PartnerTaxNumber = sale.Partner?.TaxNumber ?? string.Empty,
                    PartnerVATNumber = sale.Partner?.VATNumber ?? string.Empty,
                    PartnerEMail = sale.Partner?.Email ?? string.Empty,
                    PartnerName = sale.Partner?.Name ?? string.Empty
                }).ToList();
            }

            // With no sale exported, the result is empty and no export is recorded.
            return model.ExchangeData.Count == 0 ? Task.FromResult(string.Empty) : ExchangeData.ExportInOtherAppFormatAsync(model);
        }

        private async Task<string> ExportToWarehouseProAsync(IList<IBaseOperationHeader> operations, string appName, string appKey)
        {
            // Sales, refunds and purchases that have lines are exported; everything else is left
            // out. An empty list ends the export with an empty string.
            List<IBaseOperationHeader> exported = operations.Where(o => o.OperType is EOperTypes.Sale or EOperTypes.Refund or EOperTypes.Purchase && o.Details?.Count > 0).ToList();
            if (exported.Count == 0)
            {
                return string.Empty;
            }

            // The application name and key go into the header as given. All VAT groups and payment
            // types of the database are listed, whether or not an operation uses them. The main
            // currency is the name from the country settings.
            var model = new ExchangeDataModel
            {
                ApplicationDescription = new ExchangeApplicationModel { ApplicationName = appName, ApplicationKey = appKey },
                Subjects = new Subjects
                {
                    Partners = new List<WarehousePartner>(),
                    Products = new List<WarehouseProduct>(),
                    VATs = (await vATsRepository.GetVATGroupsAsync()).Select(v => new VATModel { Id = v.Id, Code = v.Code, Name = v.Name, Rate = (double)v.Value }).ToList(),
                    PaymentMethods = (await paymentTypesRepository.GetPaymentTypesAsync()).Select(p => new PaymentMethodModel { Id = p.Id, Name = p.Name, PaymentType = p.PaymentType }).ToList(),
                    Currencies = new Currencies { MainCurrency = new MainCurrencyModel { Abbreviature = settingsService.Country?.Currency?.Name } }
                },
                Operations = new List<WarehouseOperation>()
            };

            // The format names a partner for each operation: one without a partner, or with the default one (the base record), is the
            // shop's own, under the company of the settings.
            var company = new PartnerRecord
            {
                Id = BaseRecordId, Name = Setting(ESettingKeys.COMPANY_NAME), Principal = Setting(ESettingKeys.COMPANY_PRINCIPAL),
                City = Setting(ESettingKeys.COMPANY_CITY), Address = Setting(ESettingKeys.COMPANY_ADDRESS), Phone = Setting(ESettingKeys.COMPANY_PHONE),
                Email = Setting(ESettingKeys.COMPANY_EMAIL), TaxNumber = Setting(ESettingKeys.COMPANY_TAXNUMBER), VATNumber = Setting(ESettingKeys.COMPANY_VATNUMBER),
                BankName = Setting(ESettingKeys.COMPANY_BANK_NAME), BankBIC = Setting(ESettingKeys.COMPANY_BANK_BIC), IBAN = Setting(ESettingKeys.COMPANY_IBAN)
            };
            // The partner list is de-duplicated by Id, and the first occurrence is kept. Example:
            // operations with no partner, partner 1 and partner 7 list two partners, the company
            // under Id 1 and partner 7.
            foreach (IBasePartner partner in exported.Select(o => o.Partner is null || o.Partner.Id == BaseRecordId ? company : o.Partner).GroupBy(p => p.Id).Select(g => g.First()))
            {
                model.Subjects.Partners.Add(new WarehousePartner
                {
                    Id = partner.Id,
                    Name = partner.Name,
                    Principal = partner.Principal,
                    TaxNumber = partner.TaxNumber,
                    VATNumber = partner.VATNumber,
                    Phone = partner.Phone ?? string.Empty,
                    EMail = partner.Email ?? string.Empty,
                    DiscountCardNumber = partner.DiscountCard ?? string.Empty,
                    Address = new AddressModel { City = partner.City, Address = partner.Address },
                    BankAccount = new BankDataModel { BankName = partner.BankName, BankBIC = partner.BankBIC, CompanyIBAN = partner.IBAN }
                });
            }

            // One product is written per distinct item Id among the exported lines; lines without
            // an item add no product. The purchase price is the stored item price when it is above
            // 0, otherwise the highest exported line price. Example: an item sold at 2.50 and 2.80
            // with no stored price gets 2.80 as both purchase and retail price.
            foreach (IGrouping<int, IBaseOperationDetails> lines in exported.SelectMany(o => o.Details).Where(d => d.Item is not null).GroupBy(d => d.Item.Id))
            {
                IBaseItem item = lines.First().Item;
                decimal purchasePrice = operationHeaderRepository.GetItemPrice(item.Id);
                model.Subjects.Products.Add(new WarehouseProduct
                {
                    Id = item.Id,
                    Name = item.Name,
                    Code = item.Code ?? string.Empty,
                    Barcode = string.IsNullOrEmpty(item.Barcode) ? item.Code : item.Barcode,
                    Measure = item.Measure,
                    PurchasePrice = purchasePrice > 0 ? purchasePrice : lines.Max(l => l.Price),
                    SalePrices = new SalePriceModel { RetailPrice = lines.Max(l => l.Price) },
                    VATGroupId = item.VATGroup?.Id ?? 0,
                    AdditionalCodes = item.Codes?.Select(c => new AdditionalCodeModel { Value = c.Code, Measure = c.Measure, Ratio = c.Multiplier }).ToList()
                });
            }

            // Each operation points to its partner by Id, and to the company when it has none. A
            // refund points to an exported sale with the same unique sale number, or 0 when none
            // of the exported operations matches. Its products carry the stored unit price and the
            // discount in percent.
            foreach (IBaseOperationHeader operation in exported)
            {
                var exportedOperation = new WarehouseOperation
                {
                    Acct = (ulong)operation.Acct,
                    DateOpened = operation.Date,
                    OperType = operation.OperType,
                    PartnerId = (operation.Partner ?? company).Id,
                    RefundData = operation.OperType == EOperTypes.Refund ? new RefundModel
                    {
                        Acct = (ulong)(exported.FirstOrDefault(o => o.OperType == EOperTypes.Sale && o.USN == operation.USN)?.Acct ?? 0),
                        OperType = EOperTypes.Sale
                    } : null,
                    Note = operation.Note ?? string.Empty,
                    Products = operation.Details.Select(d => new OperationProductModel
                    {
                        ProductId = d.Item?.Id ?? 0,
                        Price = d.Price,
                        Qtty = (double)d.Qty,
                        Discount = (double)d.Discount
                    }).ToList()
                };
                // Payment and receipt details are added only to sales with a receipt number above
                // 0. There is a single payment of the gross amount, whose id is the numeric value
                // of the operation's payment type.
                if (operation.OperType == EOperTypes.Sale && operation.ReceiptNumber > 0)
                {
                    exportedOperation.PaymentDetails = new PaymentModel
                    {
                        Payments = new List<PaymentDescriptionModel> { new PaymentDescriptionModel { PaymentId = (uint)operation.PaymentType, PaymentSum = Gross(operation) } },
                        ReceiptData = new Receipt
                        {
                            ReceiptNumber = (uint)operation.ReceiptNumber,
                            ReceiptDate = operation.Date,
                            ReceiptType = EECCheckTypes.SalesReceipt,
                            FiscalPrinterSerialNumber = operation.FiscalDeviceSerialNumber,
                            UniqueSaleNumber = operation.USN,
                            ReceiptSum = Gross(operation)
                        }
                    };
                }

                model.Operations.Add(exportedOperation);
            }

            // Serializes the assembled model; the Warehouse Pro text is returned as the export
            // result.
            return await ExchangeData.ExportInWarehouseProFormatAsync(model);
        }

        #endregion

        #region Import

        /// <summary>
        /// Imports the rows of an other-application text file, one sale per number; the number of
        /// sales written, or -1 when the file was refused.
        /// </summary>
        private async Task<int> ImportFromOtherAppAsync(string filePath)
        {
            // Any parse status other than true, including an absent value, refuses the whole file
            // before anything is written.
            OperationDataModel data = await ExchangeData.ImportFromOtherAppAsync(filePath);
            if (data.ParseDataStatus.IsSuccess != true)
            {
                ExchangeDataStatus?.Invoke($"{Localize("msgImportError")}: {data.ParseDataStatus.ExceptionData?.Message}");
                return -1;
            }

            // Every operation is checked as a sale before the first is written, so a refused
            // number leaves the database untouched. The rule reports the reason itself.
            foreach (int acct in data.ExchangeData.Keys)
            {
                if (!await OperationTypeIsSupportedAsync(EOperTypes.Sale, (ulong)acct))
                {
                    return -1;
                }
            }

            int count = 0;
            // Each number in the file becomes one cash sale dated now. Its note carries the file's
            // number, because AddOperationAsync gives it the next database number instead.
            foreach (KeyValuePair<int, List<OtherAppRow>> operation in data.ExchangeData)
            {
                // The partner is taken from the first row of the operation only; partner data on
                // later rows is not read.
                OtherAppRow first = operation.Value[0];
                var sale = new OperationRecord
                {
                    OperType = EOperTypes.Sale,
                    Date = DateTime.Now,
                    PaymentType = EPaymentTypes.Cash,
                    Partner = await FindOrAddPartnerAsync(first.PartnerName, first.PartnerTaxNumber, first.PartnerVATNumber, first.PartnerEMail),
                    Note = $"{Localize("strImport")} {operation.Key}"
                };
                foreach (OtherAppRow row in operation.Value)
                {
                    // The item is found by barcode, or by name when there is no barcode. A new
                    // item gets the next item code, the default measure and the default VAT group.
                    IBaseItem item = await FindOrAddItemAsync(row.ProductName, row.ProductBarcode, string.Empty, DefaultMeasure, null, null);
                    // No discount is applied, so the amount is quantity times price. Example: 3 at
                    // 1.50 gives 4.50.
                    sale.AddLine(item, (decimal)row.Qtty, (decimal)row.Price, 0m, EOperationSigns.PositiveOperationSign);
                }

                await AddOperationAsync(sale);
                count++;
            }

            return count;
        }

        /// <summary>
        /// Imports a Warehouse Pro file: items (their retail prices as a delivery), partners, then the
        /// operations as sales; the number of sales written, or -1 when the file was refused.
        /// </summary>
        private async Task<int> ImportFromWarehouseProAsync(string filePath)
        {
            // The deserialize status is checked first, then the validate status. A missing
            // validate status yields null here, so such a file passes on to the next steps.
            ExchangeDataModel data = await ExchangeData.ImportFromWarehouseProAsync(filePath);
            StatusModel refused = data.DeserializeStatus.IsSuccess != true ? data.DeserializeStatus
                : data.ValidateStatus?.IsSuccess != true ? data.ValidateStatus : null;
            if (refused is not null)
            {
                ExchangeDataStatus?.Invoke($"{Localize("msgImportError")}: {refused.ExceptionData?.Message}");
                return -1;
            }

            List<WarehouseOperation> operations = data.Operations ?? new List<WarehouseOperation>();
            // As with the other importer, all operation types are checked before any item, partner
            // or operation is written.
            foreach (WarehouseOperation operation in operations)
            {
                if (!await OperationTypeIsSupportedAsync(operation.OperType, operation.Acct))
                {
                    return -1;
                }
            }

            // The rate turns file prices into the program's currency. A rate of 0 or less, for
            // example when no rate is given, cancels the import before anything is written.
            decimal rate = await GetMainCurrencyRateAsync(data.Subjects?.Currencies?.MainCurrency?.Abbreviature);
            if (rate <= 0)
            {
                Status("msgImportIsCanceled");
                return -1;
            }

            // A product's VAT group id is resolved to a rate through the file's VAT list, then to
            // the local group with that same rate. When no local group has that rate, the first
            // local group is used.
            IList<IBaseVATGroup> vatGroups = await vATsRepository.GetVATGroupsAsync();
            var items = new Dictionary<int, IBaseItem>();
            // An item sells at the price of its newest delivery line: the products' retail prices come as a delivery of no quantity.
            var prices = new OperationRecord { OperType = EOperTypes.Purchase, Date = DateTime.Now, PaymentType = EPaymentTypes.Cash, Note = Localize("strImport") };
            // Items are kept by the file's product Id for the operation lines below. The retail
            // price is converted and rounded, so 3.45 at rate 2 becomes 6.90. The line has
            // quantity 0, so its amount and the delivery total stay 0.
            foreach (WarehouseProduct product in data.Subjects?.Products ?? new List<WarehouseProduct>())
            {
                double vatRate = data.Subjects.VATs?.FirstOrDefault(v => v.Id == product.VATGroupId)?.Rate ?? 0;
                IBaseVATGroup vatGroup = vatGroups.FirstOrDefault(v => (double)v.Value == vatRate) ?? vatGroups.FirstOrDefault();
                IEnumerable<IBaseItemCode> codes = product.AdditionalCodes?.Select(c => (IBaseItemCode)new ItemCodeRecord { Code = c.Value, Measure = c.Measure, Multiplier = c.Ratio }).ToList();
                items[product.Id] = await FindOrAddItemAsync(product.Name, product.Barcode, product.Code, product.Measure, vatGroup, codes);
                prices.AddLine(items[product.Id], 0m, Math.Round(product.SalePrices.RetailPrice * rate, 2), 0m, EOperationSigns.PositiveOperationSign);
            }

            // The price delivery is written only when the file lists products, and it takes the
            // next operation number before the sales do.
            if (prices.Details.Count > 0)
            {
                await AddOperationAsync(prices);
            }

            // Partners are kept by the file's partner Id. A file partner with neither name nor
            // keys maps to null, and its operations are written without a partner.
            var partners = new Dictionary<int, IBasePartner>();
            foreach (WarehousePartner partner in data.Subjects?.Partners ?? new List<WarehousePartner>())
            {
                partners[partner.Id] = await FindOrAddPartnerAsync(partner.Name, partner.TaxNumber, partner.VATNumber, partner.EMail,
                    new PartnerRecord
                    {
                        Principal = partner.Principal ?? string.Empty,
                        City = partner.Address?.City ?? string.Empty,
                        Address = partner.Address?.Address ?? string.Empty,
                        Phone = partner.Phone ?? string.Empty,
                        BankName = partner.BankAccount?.BankName ?? string.Empty,
                        BankBIC = partner.BankAccount?.BankBIC ?? string.Empty,
                        IBAN = partner.BankAccount?.CompanyIBAN ?? string.Empty,
                        DiscountCard = partner.DiscountCardNumber ?? string.Empty
                    });
            }

            int count = 0;
            foreach (WarehouseOperation operation in operations)
            {
                // Prices start from the main-currency rate. When the operation names an additional
                // currency, the rate is multiplied by that currency's exchange rate, so rate 1 and
                // currency rate 2 turn a price of 3.00 into 6.00. A missing id counts as -1, and
                // an id the file doesn't list throws.
                decimal operationRate = rate;
                int currencyId = (int?)operation.CurrencyId ?? -1;
                if (currencyId > -1)
                {
                    operationRate *= (decimal)data.Subjects.Currencies.AdditionalCurrencies.First(c => c.Id == currencyId).ExchangeRate;
                }

                Receipt receipt = operation.PaymentDetails?.ReceiptData;
                // The first payment's id is looked up in the file's payment methods, and that
                // method's type becomes the payment type. Without a match the sale is paid in
                // cash.
                uint paymentId = operation.PaymentDetails?.Payments?.FirstOrDefault()?.PaymentId ?? 0;
                EPaymentTypes paymentType = data.Subjects?.PaymentMethods?.FirstOrDefault(p => p.Id == paymentId) is PaymentMethodModel method ? (EPaymentTypes)method.PaymentType : EPaymentTypes.Cash;
                // Every imported operation is written as a sale, whatever its type in the file.
                // The receipt fields are copied when the file has payment details, and the note
                // falls back to the file's number.
                var sale = new OperationRecord
                {
                    OperType = EOperTypes.Sale,
                    Date = operation.DateOpened,
                    PaymentType = paymentType,
                    Partner = partners.TryGetValue(operation.PartnerId, out IBasePartner partner) ? partner : null,
                    USN = receipt?.UniqueSaleNumber ?? string.Empty,
                    ReceiptNumber = receipt?.ReceiptNumber ?? 0,
                    FiscalDeviceSerialNumber = receipt?.FiscalPrinterSerialNumber ?? string.Empty,
                    Note = string.IsNullOrEmpty(operation.Note) ? $"{Localize("strImport")} {operation.Acct}" : operation.Note
                };
                // A line whose product the file doesn't list throws KeyNotFoundException.
                // SaveImportedData reports that as an import error after the earlier operations
                // were already written.
                foreach (OperationProductModel line in operation.Products)
                {
                    sale.AddLine(items[line.ProductId], (decimal)line.Qtty, Math.Round(line.Price * operationRate, 2),
                        (decimal)((double?)line.Discount ?? 0), EOperationSigns.PositiveOperationSign);
                }

                // Each sale takes the next number when it is added, in file order.
                await AddOperationAsync(sale);
                count++;
            }

            return count;
        }

        /// <summary>
        /// Runs the import rule of the operation type; a refusal is reported through
        /// <see cref="ExchangeDataStatus"/>.
        /// </summary>
        private async Task<bool> OperationTypeIsSupportedAsync(EOperTypes operType, ulong number)
        {
            // A new rule is built on every call, with its messages forwarded to
            // ExchangeDataStatus. A result of -1 means the type or number was refused.
            IStage rule = new OperationTypeIsSupported(translationService, message => ExchangeDataStatus?.Invoke(message));
            return await rule.Invoke((operType, number)) is not -1;
        }

        /// <summary>
        /// 1 when the file's currency is the program's; otherwise the rate the user gives (0 when
        /// none is given).
        /// </summary>
        private async Task<decimal> GetMainCurrencyRateAsync(string fileCurrency)
        {
            // Currencies are compared ignoring case. A missing currency on either side is taken as
            // the same currency, with rate 1.
            string currency = settingsService.Country?.Currency?.Name;
            if (string.IsNullOrEmpty(fileCurrency) || string.IsNullOrEmpty(currency) || string.Equals(fileCurrency, currency, StringComparison.OrdinalIgnoreCase))
            {
                return 1m;
            }

            // Without a subscriber the rate is 0, which cancels the import. The pair is passed as
            // file currency / program currency; with several subscribers, the delegate's result is
            // that of the last one.
            return GetCurrencyRateAsync is null ? 0m : await GetCurrencyRateAsync($"{fileCurrency}/{currency}");
        }

        /// <summary>
        /// The item with the barcode (or, without one, the name); a new one (name from the catalogue
        /// when the file gives only a barcode, the next item code when it gives none) when the database
        /// doesn't hold it.
        /// </summary>
        private async Task<IBaseItem> FindOrAddItemAsync(string name, string barcode, string code, string measure, IBaseVATGroup vatGroup, IEnumerable<IBaseItemCode> codes)
        {
            // A barcode is searched first, and then the name is not used for matching. Without a
            // barcode the name is looked up as a key; without either, a new item is always
            // created.
            IBaseItem item = !string.IsNullOrEmpty(barcode) ? await itemRepository.GetItemByBarcodeAsync(barcode)
                : !string.IsNullOrEmpty(name) ? await itemRepository.GetItemByKeyAsync(name) : null;
            if (item is not null)
            {
                return item;
            }

            // Only a nameless item is looked up in the catalogue by its barcode. A failure there
            // is logged and the item goes on without a name.
            if (string.IsNullOrEmpty(name) && searchService is not null)
            {
                try
                {
                    name = (await searchService.GetItemData(barcode))?.Name;
                }
                catch (Exception ex)
                {
                    loggerService?.RegisterError(this, ex, nameof(FindOrAddItemAsync));
                }
            }

            // The name falls back to the barcode. A missing code takes the next item code from the
            // repository resolved through Splat's Locator. The item joins the base group and,
            // without a VAT group, gets the one with Id 2.
            var newItem = new ItemRecord
            {
                Name = string.IsNullOrEmpty(name) ? barcode : name,
                Barcode = barcode ?? string.Empty,
                Code = string.IsNullOrEmpty(code) ? (await Locator.Current.GetRequiredService<IItemsCodesRepository>().GetNextItemCodeAsync()).ToString() : code,
                Measure = string.IsNullOrEmpty(measure) ? DefaultMeasure : measure,
                Codes = codes ?? Enumerable.Empty<IBaseItemCode>(),
                Group = await itemsGroupRepository.GetGroupByIdAsync(BaseRecordId),
                VATGroup = vatGroup ?? await vATsRepository.GetVATGroupByIdAsync(2)
            };
            // An item that can't be saved throws, which aborts the whole import.
            if (!await modelsService.SaveItemAsync(newItem))
            {
                throw new InvalidOperationException($"{Localize("msgItemIsNotSaved")}: {newItem.Name}");
            }

            // The item is read back by barcode, or by name without one, so callers get the stored
            // item with its database Id.
            return !string.IsNullOrEmpty(newItem.Barcode) ? await itemRepository.GetItemByBarcodeAsync(newItem.Barcode) : await itemRepository.GetItemByKeyAsync(newItem.Name);
        }

        /// <summary>
        /// The partner with the tax number, VAT number, e-mail or name given; a new one (name from the
        /// catalogue when the file gives only a key) when the database doesn't hold it (null when the
        /// file names none).
        /// </summary>
        private async Task<IBasePartner> FindOrAddPartnerAsync(string name, string taxNumber, string vatNumber, string email, PartnerRecord details = null)
        {
            // Keys are tried in the order tax number, VAT number, e-mail, and the first partner
            // found is returned; empty keys are skipped.
            foreach (string key in new[] { taxNumber, vatNumber, email })
            {
                if (!string.IsNullOrEmpty(key) && await partnerRepository.GetPartnerByKeyAsync(key) is IBasePartner found)
                {
                    return found;
                }
            }

            // A nameless partner is looked up in the catalogue by tax number, or by VAT number
            // without one. Unlike the item lookup, a failure here is not caught and ends the
            // import.
            if (string.IsNullOrEmpty(name) && searchService is not null)
            {
                name = (await searchService.GetPartnerData(string.IsNullOrEmpty(taxNumber) ? vatNumber : taxNumber))?.Name;
            }

            // A partner with none of the keys stored is still matched by name before a new one is
            // added.
            if (!string.IsNullOrEmpty(name) && await partnerRepository.GetPartnerByNameAsync(name) is IBasePartner named)
            {
                return named;
            }

            // The new partner is named after the first non-empty of name, tax number, VAT number
            // and e-mail. When all are empty, no partner is added and null is returned.
            string newName = new[] { name, taxNumber, vatNumber, email }.FirstOrDefault(s => !string.IsNullOrEmpty(s));
            if (newName is null)
            {
                return null;
            }

            // The details record is filled in and saved as it is, so the caller's object receives
            // the name, keys and base group.
            PartnerRecord partner = details ?? new PartnerRecord();
            partner.Name = newName;
            partner.TaxNumber = taxNumber ?? string.Empty;
            partner.VATNumber = vatNumber ?? string.Empty;
            partner.Email = email ?? string.Empty;
            partner.Group = await partnersGroupRepository.GetGroupByIdAsync(BaseRecordId);
            if (!await modelsService.SavePartnerAsync(partner))
            {
                throw new InvalidOperationException($"{Localize("msgPartnerIsNotSaved")}: {partner.Name}");
            }

            // Read back by name to return the stored partner with its database Id.
            return await partnerRepository.GetPartnerByNameAsync(partner.Name);
        }

        private async Task AddOperationAsync(OperationRecord operation)
        {
            // Overwrites the record's number with the next free one just before adding it. The
            // imports await each call in turn, so operations are numbered in the order they are
            // written.
            operation.Acct = await operationHeaderRepository.GetNextAcctAsync();
            await operationHeaderRepository.AddOperationAsync(operation);
        }

        #endregion

        #region Helpers

        /// <summary>VAT rate (percent) of a line's item.</summary>
        private static decimal Rate(IBaseOperationDetails line) => line.Item?.VATGroup?.Value ?? 0m;

        /// <summary>Amount of a line with VAT, after its discount.</summary>
        private static decimal LineAmount(IBaseOperationDetails line) => line.Amount != 0 ? line.Amount : line.Qty * line.Price * (100m - line.Discount) / 100m;

        /// <summary>VAT held in the amount of a line.</summary>
        private static decimal LineVAT(IBaseOperationDetails line) => LineAmount(line) * Rate(line) / (100m + Rate(line));

        /// <summary>Amount of an operation with VAT: of its lines, or its own when it has none.</summary>
        private static decimal Gross(IBaseOperationHeader operation) => operation.Details?.Count > 0 ? operation.Details.Sum(LineAmount) : operation.Amount;

        /// <summary>
        /// Builds a formatter for the given number of digits and sets its value; the audit header
        /// uses it for month and year.
        /// </summary>
        private static ULongToStringFormat Formatted(int digits, ulong value)
        {
            var formatted = new ULongToStringFormat(digits);
            formatted.SetNewValue(value);
            return formatted;
        }

        /// <summary>
        /// An empty string stands for a missing settings service, dictionary, key, element or
        /// value.
        /// </summary>
        private string Setting(ESettingKeys key) =>
            settingsService?.AppSettings is not null && settingsService.AppSettings.TryGetValue(key, out ISettingsElement element) ? element?.Value ?? string.Empty : string.Empty;

        /// <summary>
        /// Falls back to the key itself when there is no translation service or it returns null.
        /// </summary>
        private string Localize(string key) => translationService?.LocalizeInterface(key) ?? key;

        /// <summary>
        /// Localizes the key and raises the status event; when no one subscribes, nothing happens.
        /// </summary>
        private void Status(string key) => ExchangeDataStatus?.Invoke(Localize(key));

        #endregion
    }
}
