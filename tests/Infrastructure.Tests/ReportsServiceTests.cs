/*
 * Checks BulgarianReportsService on a fixed set of five operations and two invoices written to a
 * TempDatabase. Each report is produced by GenerateReportDataAsync and read from Source for its
 * rows and SummaryRowSource for its single summary row. Operations 1 to 3 fall in the march range,
 * operation 4 in the following month and operation 5 a month after that. This lets each report be
 * checked against hand-computed totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataBase.Entities;
using DataBase.Repositories;
using Infrastructure.Services.Report.Bulgaria;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class ReportsServiceTests
    {
        /// <summary>
        /// Operation 1 sells two of item 1 at 12, cash. Operation 2 is paid by card and sells one
        /// bread at 10.90 and one item 1 at 12. Operation 3 refunds one item 1 at 12 in cash.
        /// Operation 4 sells one at 12, and operation 5 sells three at 5.85. Invoices are attached
        /// to operations 2 and 5.
        /// </summary>
        private static async Task<BulgarianReportsService> CreateWithOperations(TempDatabase db)
        {
            int bread = await ExchangeServiceTests.AddNinePercentItem(db);
            await ExchangeServiceTests.AddOperation(db, 1, new DateTime(2024, 3, 1, 9, 0, 0), EOperTypes.Sale, EPaymentTypes.Cash, (1, 2m, 12m));
            await ExchangeServiceTests.AddOperation(db, 2, new DateTime(2024, 3, 2, 9, 0, 0), EOperTypes.Sale, EPaymentTypes.Card, (bread, 1m, 10.90m), (1, 1m, 12m));
            await ExchangeServiceTests.AddOperation(db, 3, new DateTime(2024, 3, 2, 18, 0, 0), EOperTypes.Refund, EPaymentTypes.Cash, (1, 1m, 12m));
            await ExchangeServiceTests.AddOperation(db, 4, new DateTime(2024, 4, 10, 9, 0, 0), EOperTypes.Sale, EPaymentTypes.Cash, (1, 1m, 12m));
            await new DocumentsRepository(db.Options).AddDocumentAsync(new Document
            {
                DocumentType = EDocumentTypes.Invoice, DocumentNumber = "0000000001", DocumentDate = new DateTime(2024, 3, 2), RecipientName = "Client"
            }, 2);
            await ExchangeServiceTests.AddOperation(db, 5, new DateTime(2024, 5, 2, 9, 0, 0), EOperTypes.Sale, EPaymentTypes.Cash, (1, 3m, 5.85m));
            await new DocumentsRepository(db.Options).AddDocumentAsync(new Document
            {
                DocumentType = EDocumentTypes.Invoice, DocumentNumber = "0000000002", DocumentDate = new DateTime(2024, 5, 2), RecipientName = "Client"
            }, 5);
            return new BulgarianReportsService(new OperationHeaderRepository(db.Options), new DocumentsRepository(db.Options), new ItemRepository(db.Options),
                new PartnerRepository(db.Options), new PaymentTypesRepository(db.Options), Doubles.Settings(), Enum.GetValues<EBulgarianReports>().ToList());
        }

        /// <summary>
        /// The summary is read with Single, so a report that gives no summary row or more than one
        /// fails here.
        /// </summary>
        private static async Task<(List<ReportRowModel> rows, ReportRowModel summary)> Generate(BulgarianReportsService service, EBulgarianReports report, DateTime from, DateTime to)
        {
            await service.GenerateReportDataAsync((int)report, 0, 0, from, to);
            return (service.Source.Cast<ReportRowModel>().ToList(), service.SummaryRowSource.Cast<ReportRowModel>().Single());
        }

        [Fact]
        public async Task SalesZAndPeriodicalReportsAddUp()
        {
            using var db = new TempDatabase();
            BulgarianReportsService service = await CreateWithOperations(db);
            DateTime march = new(2024, 3, 1), endOfMarch = new(2024, 3, 31);

            var (sales, salesTotal) = await Generate(service, EBulgarianReports.SalesReport, march, endOfMarch);
            // The sales report leaves the refund out, so item 1 is 2 + 1 = 3 for 36 and bread is 1
            // for 10.90.
            Assert.Equal(new[] { (3m, 36m), (1m, 10.90m) }, sales.OrderByDescending(r => r.Total).Select(r => (r.Qty.Value, r.Total.Value)));
            Assert.Equal(46.90m, salesTotal.Total);
            // Item 1 holds 36 × 20/120 = 6.00 of VAT and bread holds 10.90 × 9/109 = 0.90, giving
            // 6.90.
            Assert.Equal(6.90m, salesTotal.VAT);

            // Z: per day, sales minus refunds, split by VAT group (Б 20 %, Г 9 %) and by payment type.
            var (days, z) = await Generate(service, EBulgarianReports.ZReport, march, endOfMarch);
            // The first day is 24. The second day is 10.90 + 12 − 12 = 10.90 after the refund.
            Assert.Equal(new[] { 24m, 10.90m }, days.Select(d => d.Total.Value));
            Assert.Equal(34.90m, z.Total);
            Assert.Equal((24m, 10.90m), (z.VATGroupB.Value, z.VATGroupD.Value));
            // Cash is 24 of sales less 12 refunded, so 12. Card is the whole second sale, 22.90.
            Assert.Equal((12m, 22.90m, 0m), (z.Cash.Value, z.Card.Value, z.Other.Value));

            var (payments, x) = await Generate(service, EBulgarianReports.XReport, march, endOfMarch);
            Assert.Equal(34.90m, x.Total);
            Assert.Contains(payments, r => r.Name == "Cash" && r.Sales == 24m && r.Refunds == 12m);

            // The range now covers two months. Sales are 46.90 + 12 = 58.90, refunds are 12, and
            // the net total is 46.90.
            var (months, period) = await Generate(service, EBulgarianReports.PeriodicalReport, march, new DateTime(2024, 4, 30));
            Assert.Equal(new[] { "03.2024", "04.2024" }, months.Select(m => m.Period));
            Assert.Equal((58.90m, 12m, 46.90m), (period.Sales.Value, period.Refunds.Value, period.Total.Value));

            var (invoices, _) = await Generate(service, EBulgarianReports.InvoiceReport, march, endOfMarch);
            // Only operation 2 has an invoice in the range, so the single row totals 22.90.
            Assert.Equal(22.90m, invoices.Single().Total);
        }

        [Fact]
        public async Task NetAndVATAddUpToTheTotalWhereTheVATRoundsUp()
        {
            using var db = new TempDatabase();
            BulgarianReportsService service = await CreateWithOperations(db);

            // 17.55 at 20 % holds 2.925 VAT: 2.93, so the net is 14.62.
            foreach (EBulgarianReports report in new[] { EBulgarianReports.SalesReport, EBulgarianReports.GeneralSalesReport, EBulgarianReports.InvoiceReport })
            {
                var (rows, summary) = await Generate(service, report, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31));
                Assert.Equal((14.62m, 2.93m, 17.55m), (rows.Single().Net.Value, rows.Single().VAT.Value, rows.Single().Total.Value));
                Assert.Equal(summary.Total, summary.Net + summary.VAT);
            }
        }

        [Fact]
        public async Task AnEmptyPeriodGivesAnEmptyReportWithItsColumns()
        {
            using var db = new TempDatabase();
            BulgarianReportsService service = await CreateWithOperations(db);

            // No operation falls in the range, so the call returns false and Source is empty. The
            // column definitions are still filled in.
            Assert.False(await service.GenerateReportDataAsync((int)EBulgarianReports.SlipReport, 0, 0, new DateTime(2023, 1, 1), new DateTime(2023, 12, 31)));
            Assert.Empty(service.Source);
            Assert.Contains(service.ColumnsData, c => c.DataKey == nameof(ReportRowModel.Total));
            Assert.Equal(3, service.SupportedReports.Count);
        }
    }
}
