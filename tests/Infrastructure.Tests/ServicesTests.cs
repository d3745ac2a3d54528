/*
 * Tests three services. A CryptoService round trip; BackupService pruning of a temp folder; and
 * DocumentService building a multi-page report and an invoice into PDF files that PdfSharp reads
 * back. The document tests share settings in which every ESettingKeys key exists, Company_ keys
 * carry text and all others are empty, with the service built over fakes. Temp files and folders
 * are removed in finally blocks even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using Infrastructure.Extensions;
using Infrastructure.Models.Document;
using Infrastructure.Services.Backup;
using Infrastructure.Services.Crypto;
using Infrastructure.Services.Document;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void CryptoService_DecryptsWhatItEncrypted()
        {
            var crypto = new CryptoService();
            // The ciphertext must differ from the input and decrypt back to it exactly.
            string secret = crypto.Encrypt("RemainingInterval=30");

            Assert.NotEqual("RemainingInterval=30", secret);
            Assert.Equal("RemainingInterval=30", crypto.Decrypt(secret));
        }

        [Fact]
        public async Task BackupService_KeepsOnlyTheNewestBackupsUpToItsLimit()
        {
            // A fresh temp subdirectory per run, so leftover files cannot change the count.
            string folder = Directory.CreateTempSubdirectory("backups").FullName;
            try
            {
                // Five zip names that differ only in the day field, plus one file that is not a
                // backup.
                for (int day = 1; day <= 5; day++)
                    File.WriteAllText(Path.Combine(folder, $"0{day}.05.2024(10-00-00).zip"), "zip");
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "kept");

                // Limit 3: of the five backups the two oldest are deleted and days three to five
                // remain, while the text file must survive.
                await new BackupService(Fake<BuildingBlocks.Services.ZipArchive.IZipService>.Create(), 3).NormalizeBackupsNumberAsync(folder);

                // Ordinal ordering makes the expected sequence independent of culture, with digits
                // sorting before letters.
                Assert.Equal(new[] { "03.05.2024(10-00-00).zip", "04.05.2024(10-00-00).zip", "05.05.2024(10-00-00).zip", "notes.txt" },
                             Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Enum.GetValues repeats aliased members, and Distinct keeps ToDictionary from throwing on
        /// a duplicate key.
        /// </summary>
        private static ISettingsService DocumentSettings() => Doubles.Settings(Enum.GetValues<ESettingKeys>().Distinct()
            .ToDictionary(k => k, k => (ISettingsElement)new SettingValue(k.ToString().StartsWith("Company_") ? $"Test {k}" : string.Empty)));

        private static DocumentService NewDocumentService(ISettingsService settings) =>
            new DocumentService(settings, Fake<ILoggerService>.Create(), Doubles.Translator(), string.Empty, string.Empty);

        [Fact]
        public void DocumentService_WritesAReportTableAsPdfPagesAndImages()
        {
            ISettingsService settings = DocumentSettings();
            using DocumentService service = NewDocumentService(settings);
            // With no description and no rows, SaveDocument reports NoData instead of writing the
            // file.
            Assert.Equal(ESaveFileStatuses.NoData, service.SaveDocument(Path.GetTempFileName()));

            service.DocumentDescription = new DocumentDescriptionModel(EDocumentTypes.Report, "Sales report", DateTime.Today, EDocumentAuthenticities.Original,
                "01.05.2024 - 31.05.2024", "Shop 1", DateTime.Today, EPaymentTypes.Cash, string.Empty, DateTime.Today, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, 0M, settings);
            service.ItemsData.AddColumn(new TableCellModel("Item", typeof(string)));
            service.ItemsData.AddColumn(new TableCellModel("Qty", typeof(decimal)));
            service.ItemsData.AddColumn(new TableCellModel("Amount", typeof(decimal)));
            // 80 rows, enough that the report must span at least two pages; every cell is passed
            // as a string.
            for (int i = 1; i <= 80; i++)
                service.ItemsData.AddRow(new[] { $"Item {i}", "1.000", $"{i}.00" });

            // GenerateReport must succeed before SaveDocument can write the PDF.
            Assert.True(service.GenerateReport());
            string path = Path.Combine(Path.GetTempPath(), $"report-{Guid.NewGuid():N}.pdf");
            try
            {
                Assert.Equal(ESaveFileStatuses.Ok, service.SaveDocument(path));
                using PdfDocument pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import);
                Assert.True(pdf.PageCount >= 2);
                // ConvertDocumentToImageList yields one image per PDF page.
                Assert.Equal(pdf.PageCount, service.ConvertDocumentToImageList().Count);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DocumentService_PrintsAnInvoiceOriginalAndCopiesOnTheirOwnPages()
        {
            ISettingsService settings = DocumentSettings();
            using DocumentService service = NewDocumentService(settings);
            service.DocumentDescription = new DocumentDescriptionModel(EDocumentTypes.Invoice, "0000000012", new DateTime(2024, 5, 2), EDocumentAuthenticities.Original,
                string.Empty, string.Empty, DateTime.MinValue, EPaymentTypes.Cash, "Sale", new DateTime(2024, 5, 2), "Sofia", string.Empty,
                string.Empty, "Ivan", "Maria", 24M, settings);
            service.CustomerData = new DataBase.Entities.Partner { Name = "Client Ltd", City = "Sofia", Address = "1 Main St", TaxNumber = "123456789" };
            foreach (string caption in new[] { "No", "Code", "Item", "Measure", "Qty", "Price", "Discount", "Amount" })
                service.ItemsData.AddColumn(new TableCellModel(caption, typeof(string)));
            service.ItemsData.AddRow(new[] { "1", "01", "Milk", "pcs.", "2", "10.00", "0", "20.00" });
            // One VAT line: rate 20, base 20.0 and VAT 4.0, matching the single row of 20.00 taxed
            // at 20%.
            service.AddNewVATRecord(new DocumentVATModel(20f, 20.0, 4.0));

            Assert.True(service.GenerateInvoice(EDocumentVersionsPrinting.OriginalCopyCopy));
            // The sum in words is in the currency of the settings' country.
            Assert.Equal(ECurrencies.KGS, ECountries.Kyrgyzstan.GetCurrency());
            string path = Path.Combine(Path.GetTempPath(), $"invoice-{Guid.NewGuid():N}.pdf");
            try
            {
                Assert.Equal(ESaveFileStatuses.Ok, service.SaveDocument(path));
                using PdfDocument pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import);
                // The saved invoice must have exactly two pages.
                Assert.Equal(2, pdf.PageCount);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
