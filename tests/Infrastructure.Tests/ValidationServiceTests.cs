/*
 * Checks the validation rules on Bulgarian identifiers and barcodes: EIK tax numbers, VAT numbers
 * as BG plus an EIK, IBAN check digits and EAN-13 check digits. It also checks how a scan is
 * classified against the stored prefixes. The service is built on the settings double, whose
 * country is Bulgaria.
 */
using Infrastructure.Services.Validation;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace Infrastructure.Tests
{
    public class ValidationServiceTests
    {
        private readonly ValidationService validation = new ValidationService(Doubles.Settings());

        /// <summary>
        /// For 123456786, digits 1 to 8 weighted 1 to 8 sum to 204, and 204 mod 11 is 6, so only a
        /// final 6 passes.
        /// </summary>
        [Theory]
        [InlineData("123456786", true)]
        [InlineData("123456787", false)]
        [InlineData("12345678", false)]
        public void TaxNumberIsCheckedAsBulgarianEik(string eik, bool valid) => Assert.Equal(valid, validation.IsValidTaxNumber(eik));

        [Theory]
        [InlineData("BG123456786", true)]
        [InlineData("BG123456787", false)]
        [InlineData("123456786", false)]
        public void VATNumberIsBGAndAValidEik(string vat, bool valid) => Assert.Equal(valid, validation.IsValidVATNumber(vat));

        /// <summary>
        /// Spaces inside the IBAN are accepted. Changing the check digits from 80 to 81 fails, and
        /// so does a truncated number.
        /// </summary>
        [Theory]
        [InlineData("BG80 BNBG 9661 1020 3456 78", true)]
        [InlineData("BG81BNBG96611020345678", false)]
        [InlineData("BG80BNBG9661", false)]
        public void IbanNeedsItsCheckDigits(string iban, bool valid) => Assert.Equal(valid, validation.IsValidIBAN(iban));

        /// <summary>
        /// For 4006381333931, the first twelve digits weighted 1,3,1,3 and so on sum to 89, so the
        /// check digit is 10 − 9 = 1.
        /// </summary>
        [Theory]
        [InlineData("4006381333931", true)]
        [InlineData("4006381333932", false)]
        [InlineData("40063813339", false)]
        public void Ean13NeedsItsCheckDigit(string barcode, bool valid) => Assert.Equal(valid, validation.IsBarcode(barcode));

        [Fact]
        public void ScaleBarcodeIsSplitIntoItemCodeAndWeight()
        {
            // The longer stored prefix 2812345 becomes the item code, and the five digits after
            // it, 01250, become the value.
            EBarcodeTypes type = validation.CheckBarcode("2812345012505", new[] { "28", "2812345" }, out string itemCode, out string value);

            Assert.Equal(EBarcodeTypes.Scale, type);
            Assert.Equal("2812345", itemCode);
            Assert.Equal("01250", value);
        }

        [Fact]
        public void ScanWithoutAStoredPrefixIsNoScaleBarcode()
        {
            Assert.Equal(EBarcodeTypes.Standart, validation.CheckBarcode("4006381333931", new[] { "2812345" }, out _, out _));
            // ABC-77 is no numeric barcode, but it starts with a stored prefix, so it is split at
            // that prefix.
            Assert.Equal(EBarcodeTypes.NotStandart, validation.CheckBarcode("ABC-77", new[] { "ABC-" }, out string code, out string value));
            Assert.Equal(("ABC-", "77"), (code, value));
            // Two digits match neither a stored prefix nor a barcode format.
            Assert.Equal(EBarcodeTypes.Unknown, validation.CheckBarcode("12", new[] { "2812345" }, out _, out _));
        }
    }
}
