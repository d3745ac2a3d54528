/*
 * Tests the import and export of the other app's delimited text through ExchangeData. Each import
 * goes through a helper that writes the text to a temporary file, imports it and deletes the file,
 * so each test supplies only the text. The cases cover three separators, quoted fields, grouping
 * rows by their first field, failures reported in the parse status rather than thrown, a round
 * trip through export, and the exceptions export throws for incomplete rows.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Telbebex.ExchangeDataService;
using Telbebex.ExchangeDataService.Exceptions;
using Telbebex.ExchangeDataService.Models.OtherApp;
using Xunit;

namespace Telbebex.ExchangeDataService.Tests
{
    /// <summary>
    /// The other-app delimited text: import, export and their errors.
    /// </summary>
    public class OtherAppTests
    {
        private static async Task<OperationDataModel> Import(string text)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                return await ExchangeData.ImportFromOtherAppAsync(path);
            }
            finally
            {
                // Deleting in finally removes the temporary file even when the import throws.
                File.Delete(path);
            }
        }

        [Fact]
        public async Task Import_GroupsRowsByAcctAndTellsCodesFromNames()
        {
            // Semicolon-separated rows with mixed CRLF and LF endings. The first field is the
            // account, and the quoted second field holds the separator itself.
            OperationDataModel model = await Import(
                "1;5901234123457;2;1,50;831642181\r\n" +
                "1;\"Tea; green\";1;3.2;BG831642181\r\n" +
                "2;5901234123458;1;4;shop@mail.example\n" +
                "2;Coffee;1;4;Ivan Petrov\n");

            Assert.True(model.ParseDataStatus.IsSuccess);
            Assert.Equal(new[] { 1, 2 }, model.ExchangeData.Keys);
            OperationRowModel first = model.ExchangeData[1][0], second = model.ExchangeData[1][1];
            Assert.Equal("5901234123457", first.ProductBarcode);
            // The decimal comma in 1,50 reads as 1.5, while the next row's 3.2 uses a dot.
            Assert.Equal(1.5, first.Price);
            // Nine digits go to the tax number, and the same digits with the BG prefix go to the
            // VAT number.
            Assert.Equal("831642181", first.PartnerTaxNumber);
            Assert.Equal("Tea; green", second.ProductName);
            Assert.Equal("BG831642181", second.PartnerVATNumber);
            // A wrong check digit makes the code a product name.
            Assert.Equal("5901234123458", model.ExchangeData[2][0].ProductName);
            Assert.Equal("shop@mail.example", model.ExchangeData[2][0].PartnerEMail);
            // Text with an @ is expected as the e-mail and other text as the partner name.
            Assert.Equal("Ivan Petrov", model.ExchangeData[2][1].PartnerName);

            // A row without a partner ends with the separator and still has five fields.
            Assert.True((await Import("3;Coffee;1;4;\n")).ParseDataStatus.IsSuccess);
        }

        [Fact]
        public async Task Import_ReportsBadRowsAndUnknownFormat()
        {
            // Comma-separated rows. The x quantity fails the whole import even though the second
            // row is valid, and the error comes back in the status instead of being thrown.
            OperationDataModel badQuantity = await Import("1,Tea,x,2,Ivan\n2,Tea,1,2,Ivan\n");
            Assert.False(badQuantity.ParseDataStatus.IsSuccess);
            Assert.IsType<InvalidExchangeRowException>(badQuantity.ParseDataStatus.ExceptionData);

            // Four fields match no known layout, which the status reports as a FormatException.
            OperationDataModel fourColumns = await Import("1,Tea,1,2\n");
            Assert.False(fourColumns.ParseDataStatus.IsSuccess);
            Assert.IsType<FormatException>(fourColumns.ParseDataStatus.ExceptionData);

            // A fresh GUID name under the temp folder names a file that does not exist, yet the
            // call still returns a model with a failed status.
            OperationDataModel missingFile = await ExchangeData.ImportFromOtherAppAsync(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            Assert.False(missingFile.ParseDataStatus.IsSuccess);
        }

        [Fact]
        public async Task Export_WritesRowsTheImportReadsBack()
        {
            OperationDataModel source = await Import("3|4006381333931|2|5|Maria\n");

            string text = await ExchangeData.ExportInOtherAppFormatAsync(source);
            OperationDataModel again = await Import(text);

            // Export pads the separator with spaces, so the re-import above must accept the padded
            // pipe for the next assertions to hold.
            Assert.StartsWith("3 | 4006381333931 | 2 | 5 | Maria", text);
            Assert.True(again.ParseDataStatus.IsSuccess);
            Assert.Equal("4006381333931", again.ExchangeData[3][0].ProductBarcode);
        }

        [Fact]
        public async Task Export_RefusesRowsWithoutProductPartnerOrPositiveAmounts()
        {
            OperationDataModel model = await Import("3;Tea;2;5;Maria\n");
            // The row is changed in place, so each export below sees the model with every earlier
            // change.
            OperationRowModel row = model.ExchangeData[3][0];

            row.Qtty = -1;
            await Assert.ThrowsAsync<QtyOrPriceIsNegativeOrZeroException>(() => ExchangeData.ExportInOtherAppFormatAsync(model));
            row.Qtty = 1;
            row.PartnerName = string.Empty;
            // Both partner name and product name are empty here, yet the product exception is
            // expected, so the product check has to run before the partner check.
            await Assert.ThrowsAsync<PartnerTaxNumber_VATNumber_EmailOrNameIsEmptyException>(() => ExchangeData.ExportInOtherAppFormatAsync(model));
            row.ProductName = string.Empty;
            await Assert.ThrowsAsync<ProductNameOrProductBarcodeIsEmptyException>(() => ExchangeData.ExportInOtherAppFormatAsync(model));
        }
    }
}
