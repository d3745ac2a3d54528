/*
 * Builds the Bulgarian edition's reports in memory from the operations of a date range and, where
 * set, an operation number range. The constructor fills the reports tree once.
 * GenerateReportDataAsync loads the operations once, splits them into sales and refunds, and
 * switches on the report key to set the columns and build the rows. It then stores the rows and a
 * single totals row. ColumnsData, Source and SummaryRowSource are overwritten by each call, so an
 * instance holds only the last report built. Amounts come from Gross, VAT and LineAmount and are
 * rounded to cents by Round before they reach a row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Report;
using BuildingBlocks.Services.Settings;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Report.Bulgaria
{
    /// <summary>
    /// The reports of the Bulgarian edition, computed from the operations, documents and payment
    /// types of a period and number range. Each report fills <see cref="ColumnsData"/> (also when it
    /// finds nothing), <see cref="Source"/> with its rows and <see cref="SummaryRowSource"/> with one
    /// row of totals.
    /// </summary>
    public class BulgarianReportsService : IReportsService
    {
        #region Variables

        /// <summary>
        /// Set once by the constructor with no null checks. Only settingsService is read through a
        /// null-conditional (in DateFormat); the repositories used here are dereferenced directly.
        /// </summary>
        private readonly IOperationHeaderRepository operationHeaderRepository;
        private readonly IDocumentsRepository documentsRepository;
        private readonly IItemRepository itemRepository;
        private readonly IPartnerRepository partnerRepository;
        private readonly IPaymentTypesRepository paymentTypesRepository;
        private readonly ISettingsService settingsService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BulgarianReportsService"/> class offering the
        /// reports listed, grouped in sales, refund (exchange) and fiscal reports.
        /// </summary>
        public BulgarianReportsService(IOperationHeaderRepository operationHeaderRepository, IDocumentsRepository documentsRepository,
            IItemRepository itemRepository, IPartnerRepository partnerRepository, IPaymentTypesRepository paymentTypesRepository,
            ISettingsService settingsService, List<EBulgarianReports> reports)
        {
            this.operationHeaderRepository = operationHeaderRepository;
            this.documentsRepository = documentsRepository;
            this.itemRepository = itemRepository;
            this.partnerRepository = partnerRepository;
            this.paymentTypesRepository = paymentTypesRepository;
            this.settingsService = settingsService;

            // Group keys are negative (-1, -2, -3) so they can't clash with the report keys 0 to 9
            // that EBulgarianReports assigns; GenerateReportDataAsync sends any group key to its
            // default branch.
            SupportedReports = new ObservableCollection<IReportItemModel>();
            AddGroup(-1, "strSalesReports", reports, EBulgarianReports.SlipReport, EBulgarianReports.SalesReport,
                EBulgarianReports.InvoiceReport, EBulgarianReports.GeneralSalesReport);
            AddGroup(-2, "strExchangeReports", reports, EBulgarianReports.GeneralExchangeReport, EBulgarianReports.ExchangeReport,
                EBulgarianReports.ExchangeInvoiceReport);
            AddGroup(-3, "strFiscalReports", reports, EBulgarianReports.ZReport, EBulgarianReports.XReport, EBulgarianReports.PeriodicalReport);
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public ObservableCollection<IReportItemModel> SupportedReports { get; }

        /// <inheritdoc/>
        public IEnumerable Source { get; private set; }

        /// <inheritdoc/>
        public IEnumerable SummaryRowSource { get; private set; }

        /// <inheritdoc/>
        public ObservableCollection<IReportDataModel> ColumnsData { get; } = new ObservableCollection<IReportDataModel>();

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the report of the days from <paramref name="dateFrom"/> to <paramref name="dateTo"/>
        /// (and of the operation numbers between the bounds above 0); false when it has no rows.
        /// </summary>
        public async Task<bool> GenerateReportDataAsync(int reportKey, ulong acctFrom, ulong acctTo, DateTime dateFrom, DateTime dateTo)
        {
            // The range covers whole days: from is the start of dateFrom's day, and to is the last
            // tick (23:59:59.9999999) of dateTo's day, whatever times the callers pass.
            DateTime from = dateFrom.Date;
            DateTime to = dateTo.Date.AddDays(1).AddTicks(-1);
            // A ulong bound above long.MaxValue becomes 0. GetDocumentRowsAsync treats 0 as no
            // bound.
            long first = acctFrom > long.MaxValue ? 0 : (long)acctFrom;
            long last = acctTo > long.MaxValue ? 0 : (long)acctTo;
            // A null result from the repository is treated as no operations, so every report then
            // builds empty rows and the method returns false.
            IList<IBaseOperationHeader> operations = await operationHeaderRepository.GetOperationsAsync(from, to, first, last) ?? new List<IBaseOperationHeader>();
            // Operations of any other type fall out here. The slip report filters on the same two
            // types, so every report sees only sales and refunds.
            List<IBaseOperationHeader> sales = operations.Where(o => o.OperType == EOperTypes.Sale).ToList();
            List<IBaseOperationHeader> refunds = operations.Where(o => o.OperType == EOperTypes.Refund).ToList();

            List<ReportRowModel> rows;
            List<ReportRowModel> summed = null;
            switch ((EBulgarianReports)reportKey)
            {
                case EBulgarianReports.SlipReport:
                    SetColumns(Column("strNumber", nameof(ReportRowModel.Acct), typeof(long), 110), Column("strDate", nameof(ReportRowModel.Date), typeof(DateTime), 110),
                        Column("strReceiptNumber", nameof(ReportRowModel.ReceiptNumber), typeof(long), 110), Column("strUSN", nameof(ReportRowModel.USN), typeof(string)),
                        Column("strFiscalDevice", nameof(ReportRowModel.FiscalDeviceSerialNumber), typeof(string), 120),
                        Column("strPaymentType", nameof(ReportRowModel.PaymentName), typeof(string), 120), Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    Dictionary<EPaymentTypes, string> paymentNames = await GetPaymentNamesAsync();
                    // One row per receipt. Refund totals are negated by Signed, so the totals
                    // row's Total is sales minus refunds. Payment names are loaded once per
                    // report, not per row.
                    rows = operations.Where(o => o.OperType is EOperTypes.Sale or EOperTypes.Refund).Select(o => new ReportRowModel
                    {
                        Acct = o.Acct,
                        Date = o.Date,
                        ReceiptNumber = o.ReceiptNumber,
                        USN = o.USN,
                        FiscalDeviceSerialNumber = o.FiscalDeviceSerialNumber,
                        PaymentName = PaymentName(paymentNames, o.PaymentType),
                        Total = Signed(o, Gross(o))
                    }).ToList();
                    break;

                case EBulgarianReports.SalesReport:
                case EBulgarianReports.ExchangeReport:
                    SetColumns(Column("strCode", nameof(ReportRowModel.Code), typeof(string), 90), Column("strName", nameof(ReportRowModel.Name), typeof(string)),
                        Column("strMeasure", nameof(ReportRowModel.Measure), typeof(string), 80), Column("strQty", nameof(ReportRowModel.Qty), typeof(decimal), 100),
                        Column("strNetAmount", nameof(ReportRowModel.Net), typeof(decimal), 110), Column("strVAT", nameof(ReportRowModel.VAT), typeof(decimal), 100),
                        Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    // Lines are grouped by item id. Lines with no item share key 0 and form one
                    // row with an empty code and name. Refunds are not negated here, so the
                    // exchange report shows positive amounts.
                    rows = ((EBulgarianReports)reportKey == EBulgarianReports.SalesReport ? sales : refunds)
                        .SelectMany(o => o.Details ?? new List<IBaseOperationDetails>())
                        .GroupBy(d => d.Item?.Id ?? 0)
                        .Select(g => new ReportRowModel
                        {
                            Code = g.First().Item?.Code,
                            Name = g.First().Item?.Name,
                            Measure = g.First().Item?.Measure,
                            Qty = g.Sum(d => d.Qty),
                            Net = Round(g.Sum(LineAmount)) - Round(g.Sum(LineVAT)),
                            VAT = Round(g.Sum(LineVAT)),
                            Total = Round(g.Sum(LineAmount))
                        }).OrderBy(r => r.Name).ToList();
                    break;

                case EBulgarianReports.InvoiceReport:
                case EBulgarianReports.ExchangeInvoiceReport:
                    SetColumns(Column("strDocumentNumber", nameof(ReportRowModel.DocumentNumber), typeof(string), 120), Column("strDate", nameof(ReportRowModel.Date), typeof(DateTime), 110),
                        Column("strPartner", nameof(ReportRowModel.PartnerName), typeof(string)), Column("strTaxNumber", nameof(ReportRowModel.PartnerTaxNumber), typeof(string), 120),
                        Column("strNetAmount", nameof(ReportRowModel.Net), typeof(decimal), 110), Column("strVAT", nameof(ReportRowModel.VAT), typeof(decimal), 100),
                        Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    // The invoice report reads invoices and the exchange invoice report reads
                    // credit notes. Both get their amounts from the source operations in
                    // GetDocumentRowsAsync.
                    rows = await GetDocumentRowsAsync((EBulgarianReports)reportKey == EBulgarianReports.InvoiceReport ? EDocumentTypes.Invoice : EDocumentTypes.CreditNote,
                        from, to, first, last);
                    break;

                case EBulgarianReports.GeneralSalesReport:
                case EBulgarianReports.GeneralExchangeReport:
                    SetColumns(Column("strDate", nameof(ReportRowModel.Period), typeof(string), 110), Column("strCount", nameof(ReportRowModel.Count), typeof(int), 90),
                        Column("strNetAmount", nameof(ReportRowModel.Net), typeof(decimal), 110), Column("strVAT", nameof(ReportRowModel.VAT), typeof(decimal), 100),
                        Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    // One row per calendar day with data; days with no operations get no row.
                    // Period is formatted with DateFormat under the invariant culture.
                    rows = ((EBulgarianReports)reportKey == EBulgarianReports.GeneralSalesReport ? sales : refunds)
                        .GroupBy(o => o.Date.Date).OrderBy(g => g.Key)
                        .Select(g => new ReportRowModel
                        {
                            Period = g.Key.ToString(DateFormat, CultureInfo.InvariantCulture),
                            Count = g.Count(),
                            Net = Round(g.Sum(Gross)) - Round(g.Sum(VAT)),
                            VAT = Round(g.Sum(VAT)),
                            Total = Round(g.Sum(Gross))
                        }).ToList();
                    break;

                case EBulgarianReports.ZReport:
                    SetColumns(Column("strDate", nameof(ReportRowModel.Period), typeof(string), 110), Column("strCount", nameof(ReportRowModel.Count), typeof(int), 80),
                        Column("strVATGroupA", nameof(ReportRowModel.VATGroupA), typeof(decimal), 100), Column("strVATGroupB", nameof(ReportRowModel.VATGroupB), typeof(decimal), 100),
                        Column("strVATGroupC", nameof(ReportRowModel.VATGroupC), typeof(decimal), 100), Column("strVATGroupD", nameof(ReportRowModel.VATGroupD), typeof(decimal), 100),
                        Column("strCash", nameof(ReportRowModel.Cash), typeof(decimal), 100), Column("strCard", nameof(ReportRowModel.Card), typeof(decimal), 100),
                        Column("strOther", nameof(ReportRowModel.Other), typeof(decimal), 100), Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    // Sales and refunds share each day's row, and Count includes both. Every
                    // amount is signed, so refunds lower each column.
                    rows = sales.Concat(refunds).GroupBy(o => o.Date.Date).OrderBy(g => g.Key)
                        .Select(g => new ReportRowModel
                        {
                            Period = g.Key.ToString(DateFormat, CultureInfo.InvariantCulture),
                            Count = g.Count(),
                            VATGroupA = VATGroupTotal(g, 0),
                            VATGroupB = VATGroupTotal(g, 1),
                            VATGroupC = VATGroupTotal(g, 2),
                            VATGroupD = VATGroupTotal(g, 3),
                            Cash = Round(g.Where(o => o.PaymentType == EPaymentTypes.Cash).Sum(o => Signed(o, Gross(o)))),
                            Card = Round(g.Where(o => o.PaymentType == EPaymentTypes.Card).Sum(o => Signed(o, Gross(o)))),
                            Other = Round(g.Where(o => o.PaymentType is not (EPaymentTypes.Cash or EPaymentTypes.Card)).Sum(o => Signed(o, Gross(o)))),
                            Total = Round(g.Sum(o => Signed(o, Gross(o))))
                        }).ToList();
                    break;

                case EBulgarianReports.XReport:
                    SetColumns(Column("strName", nameof(ReportRowModel.Name), typeof(string)), Column("strSales", nameof(ReportRowModel.Sales), typeof(decimal), 110),
                        Column("strRefunds", nameof(ReportRowModel.Refunds), typeof(decimal), 110), Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    Dictionary<EPaymentTypes, string> names = await GetPaymentNamesAsync();
                    // The rows come in two blocks: first one row per payment type (in enum order),
                    // then one row per VAT group name (lines with no group fall under an empty
                    // name). Both blocks split the same operations.
                    rows = sales.Concat(refunds).GroupBy(o => o.PaymentType).OrderBy(g => g.Key)
                        .Select(g => TotalsRow(PaymentName(names, g.Key), g.Where(o => o.OperType == EOperTypes.Sale).Sum(Gross), g.Where(o => o.OperType == EOperTypes.Refund).Sum(Gross)))
                        .Concat(sales.Concat(refunds).SelectMany(o => (o.Details ?? new List<IBaseOperationDetails>()).Select(d => (Operation: o, Line: d)))
                            .GroupBy(x => x.Line.Item?.VATGroup?.Name ?? string.Empty).OrderBy(g => g.Key)
                            .Select(g => TotalsRow(g.Key, g.Where(x => x.Operation.OperType == EOperTypes.Sale).Sum(x => LineAmount(x.Line)),
                                g.Where(x => x.Operation.OperType == EOperTypes.Refund).Sum(x => LineAmount(x.Line)))))
                        .ToList();
                    // The VAT group rows split the same amounts again, so the totals row sums the payment type rows.
                    summed = rows.Take(sales.Concat(refunds).Select(o => o.PaymentType).Distinct().Count()).ToList();
                    break;

                case EBulgarianReports.PeriodicalReport:
                    SetColumns(Column("strPeriod", nameof(ReportRowModel.Period), typeof(string), 110), Column("strSales", nameof(ReportRowModel.Sales), typeof(decimal), 110),
                        Column("strRefunds", nameof(ReportRowModel.Refunds), typeof(decimal), 110), Column("strVAT", nameof(ReportRowModel.VAT), typeof(decimal), 100),
                        Column("strAmount", nameof(ReportRowModel.Total), typeof(decimal), 110));
                    // Operations are keyed by the first day of their month, so each month with
                    // data gives one row. The label is a two-digit month, a dot and a four-digit
                    // year.
                    rows = sales.Concat(refunds).GroupBy(o => new DateTime(o.Date.Year, o.Date.Month, 1)).OrderBy(g => g.Key)
                        .Select(g =>
                        {
                            ReportRowModel row = TotalsRow(g.Key.ToString("MM.yyyy", CultureInfo.InvariantCulture),
                                g.Where(o => o.OperType == EOperTypes.Sale).Sum(Gross), g.Where(o => o.OperType == EOperTypes.Refund).Sum(Gross));
                            // TotalsRow writes the label to Name, but this report's column reads
                            // Period, so the label is copied across.
                            row.Period = row.Name;
                            // The VAT of refunds is subtracted, in line with Total, which is sales
                            // minus refunds.
                            row.VAT = Round(g.Sum(o => Signed(o, VAT(o))));
                            return row;
                        }).ToList();
                    break;

                default:
                    // Unknown keys, including the negative group keys, leave no columns and no
                    // rows. The totals row is then all nulls, and the method returns false.
                    ColumnsData.Clear();
                    rows = new List<ReportRowModel>();
                    break;
            }

            Source = rows;
            // Unless a report chose its own rows to sum (as the X report does through summed), the
            // totals row adds up every row shown.
            SummaryRowSource = new List<ReportRowModel> { Summary(summed ?? rows) };
            return rows.Count > 0;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Falls back to day.month.year when there is no settings service or its format is empty.
        /// </summary>
        private string DateFormat => string.IsNullOrEmpty(settingsService?.DateFormat) ? "dd.MM.yyyy" : settingsService.DateFormat;

        /// <summary>
        /// Keeps the group's members that appear in reports, in the order of members rather than of
        /// reports. Each child's name key is "str" followed by the enum name (e.g.
        /// "strSlipReport"). A null reports list adds no groups.
        /// </summary>
        private void AddGroup(int key, string nameKey, List<EBulgarianReports> reports, params EBulgarianReports[] members)
        {
            List<IReportItemModel> subReports = members.Where(r => reports?.Contains(r) == true)
                .Select(r => (IReportItemModel)new ReportItemModel((int)r, $"str{r}")).ToList();
            // A group with no offered reports is left out of the tree.
            if (subReports.Count > 0)
            {
                SupportedReports.Add(new ReportItemModel(key, nameKey, subReports));
            }
        }

        private void SetColumns(params IReportDataModel[] columns)
        {
            // Refills the one collection instance instead of replacing it, since ColumnsData has
            // no setter. Anything holding that collection sees the new columns.
            ColumnsData.Clear();
            foreach (IReportDataModel column in columns)
            {
                ColumnsData.Add(column);
            }
        }

        /// <summary>
        /// Without a width, the column gets NaN.
        /// </summary>
        private static IReportDataModel Column(string headerKey, string dataKey, Type type, double width = double.NaN) => new ReportDataModel(headerKey, dataKey, type, width);

        /// <summary>
        /// Rows of the documents of the type: the amounts and partner come from the operation each
        /// document was issued for, which must lie in the number range.
        /// </summary>
        private async Task<List<ReportRowModel>> GetDocumentRowsAsync(EDocumentTypes documentType, DateTime from, DateTime to, long acctFrom, long acctTo)
        {
            var rows = new List<ReportRowModel>();
            // A null list of documents counts as none. The document's source operation is fetched
            // with one repository call per document.
            foreach (IBaseDocument document in await documentsRepository.GetDocumentsAsync(documentType, from, to) ?? new List<IBaseDocument>())
            {
                IBaseOperationHeader source = await documentsRepository.GetDocumentSourceAsync(documentType, document.DocumentNumber);
                // A bound of 0 is ignored, so 0 and 0 keep every document that has a source
                // operation. A document whose source can't be found is left out.
                if (source is null || (acctFrom > 0 && source.Acct < acctFrom) || (acctTo > 0 && source.Acct > acctTo))
                {
                    continue;
                }

                rows.Add(new ReportRowModel
                {
                    DocumentNumber = document.DocumentNumber,
                    Date = document.DocumentDate,
                    PartnerName = string.IsNullOrEmpty(source.Partner?.Name) ? document.RecipientName : source.Partner.Name,
                    PartnerTaxNumber = source.Partner?.TaxNumber,
                    Net = Round(Gross(source)) - Round(VAT(source)),
                    VAT = Round(VAT(source)),
                    Total = Round(Gross(source))
                });
            }

            return rows;
        }

        /// <summary>
        /// When the repository lists a payment type more than once, the first name wins instead of
        /// ToDictionary throwing. A null list gives an empty dictionary.
        /// </summary>
        private async Task<Dictionary<EPaymentTypes, string>> GetPaymentNamesAsync() =>
            (await paymentTypesRepository.GetPaymentTypesAsync() ?? new List<IBasePaymentType>())
                .GroupBy(p => p.PaymentType).ToDictionary(g => g.Key, g => g.First().Name);

        /// <summary>
        /// A payment type with no stored name is shown by its enum name.
        /// </summary>
        private static string PaymentName(Dictionary<EPaymentTypes, string> names, EPaymentTypes paymentType) =>
            names.TryGetValue(paymentType, out string name) ? name : paymentType.ToString();

        /// <summary>
        /// Sales and Refunds are rounded on their own, and Total is rounded from the unrounded
        /// difference.
        /// </summary>
        private static ReportRowModel TotalsRow(string name, decimal sales, decimal refunds) =>
            new ReportRowModel { Name = name, Sales = Round(sales), Refunds = Round(refunds), Total = Round(sales - refunds) };

        /// <summary>
        /// Amount (sales minus refunds) of the lines in the VAT group at the position: А, Б, В, Г
        /// (by the group's code letter, Cyrillic or Latin).
        /// </summary>
        private static decimal VATGroupTotal(IEnumerable<IBaseOperationHeader> operations, int position) =>
            Round(operations.Sum(o => (o.Details ?? new List<IBaseOperationDetails>())
                .Where(d => VATGroupPosition(d.Item?.VATGroup?.Code) == position).Sum(d => Signed(o, LineAmount(d)))));

        /// <summary>
        /// Codes are trimmed and upper-cased before matching, so " a " maps to 0. Cyrillic В and
        /// Latin B look alike but land in different columns (2 and 1). Null or unknown codes give
        /// -1, which no VATGroupTotal call requests, so those lines appear in no VAT group column.
        /// </summary>
        private static int VATGroupPosition(string code) => code?.Trim().ToUpperInvariant() switch
        {
            "А" or "A" => 0,
            "Б" or "B" => 1,
            "В" or "V" or "C" => 2,
            "Г" or "G" or "D" => 3,
            _ => -1
        };

        /// <summary>
        /// The totals row: the sum of each amount column (and of the counts and quantities).
        /// </summary>
        private static ReportRowModel Summary(List<ReportRowModel> rows) => new ReportRowModel
        {
            Count = SumOf(rows, r => r.Count),
            Qty = SumOf(rows, r => r.Qty),
            Net = SumOf(rows, r => r.Net),
            VAT = SumOf(rows, r => r.VAT),
            Sales = SumOf(rows, r => r.Sales),
            Refunds = SumOf(rows, r => r.Refunds),
            Cash = SumOf(rows, r => r.Cash),
            Card = SumOf(rows, r => r.Card),
            Other = SumOf(rows, r => r.Other),
            VATGroupA = SumOf(rows, r => r.VATGroupA),
            VATGroupB = SumOf(rows, r => r.VATGroupB),
            VATGroupC = SumOf(rows, r => r.VATGroupC),
            VATGroupD = SumOf(rows, r => r.VATGroupD),
            Total = SumOf(rows, r => r.Total)
        };

        /// <summary>
        /// Returns null when no row has a value, so a column the report doesn't use stays empty in
        /// the totals row instead of showing 0. Sum skips the nulls of the other rows. An empty
        /// list gives null.
        /// </summary>
        private static decimal? SumOf(List<ReportRowModel> rows, Func<ReportRowModel, decimal?> value) =>
            rows.Any(r => value(r).HasValue) ? rows.Sum(value) : null;

        /// <summary>
        /// Same rule for the counts: null when no row has a count.
        /// </summary>
        private static int? SumOf(List<ReportRowModel> rows, Func<ReportRowModel, int?> value) =>
            rows.Any(r => value(r).HasValue) ? rows.Sum(value) : null;

        /// <summary>Amount of a line with VAT, after its discount.</summary>
        private static decimal LineAmount(IBaseOperationDetails line) => line.Amount != 0 ? line.Amount : line.Qty * line.Price * (100m - line.Discount) / 100m;

        /// <summary>VAT held in the amount of a line.</summary>
        private static decimal LineVAT(IBaseOperationDetails line)
        {
            // The VAT group's Value is taken as a percentage. A line without an item or group
            // counts as 0 %, so it carries no VAT.
            decimal rate = line.Item?.VATGroup?.Value ?? 0m;
            // Takes the VAT out of a gross amount: 120.00 at 20 % gives 120 × 20 / 120 = 20.00.
            // The result is left unrounded, and callers round the sums.
            return LineAmount(line) * rate / (100m + rate);
        }

        /// <summary>Amount of an operation with VAT: of its lines, or its own when it has none.</summary>
        private static decimal Gross(IBaseOperationHeader operation) => operation.Details?.Count > 0 ? operation.Details.Sum(LineAmount) : operation.Amount;

        /// <summary>
        /// An operation with no lines has no VAT, so Gross uses its own Amount while VAT is 0. Its
        /// Net then equals its full amount.
        /// </summary>
        private static decimal VAT(IBaseOperationHeader operation) => operation.Details?.Sum(LineVAT) ?? 0m;

        /// <summary>The amount, negative for a refund.</summary>
        private static decimal Signed(IBaseOperationHeader operation, decimal amount) => operation.OperType == EOperTypes.Refund ? -amount : amount;

        /// <summary>
        /// Rounds to cents with midpoints away from zero: 2.005 → 2.01 and -2.005 → -2.01. With
        /// Math.Round's default mode, 2.005 would give 2.00.
        /// </summary>
        private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

        #endregion
    }
}
