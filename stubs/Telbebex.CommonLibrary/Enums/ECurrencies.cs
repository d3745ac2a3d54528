// Replaces the currency smart enum of the maker's common library: each currency by its ISO 4217
// letter code, with its ISO 4217 number.
using Ardalis.SmartEnum;

namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Currencies (smart enum; the value is the ISO 4217 number).
    /// </summary>
    public sealed class ECurrencies : SmartEnum<ECurrencies>
    {
        public static readonly ECurrencies BGN = new ECurrencies(nameof(BGN), 975);
        public static readonly ECurrencies EUR = new ECurrencies(nameof(EUR), 978);
        public static readonly ECurrencies USD = new ECurrencies(nameof(USD), 840);
        public static readonly ECurrencies RUB = new ECurrencies(nameof(RUB), 643);
        public static readonly ECurrencies UAH = new ECurrencies(nameof(UAH), 980);
        public static readonly ECurrencies RON = new ECurrencies(nameof(RON), 946);
        public static readonly ECurrencies KZT = new ECurrencies(nameof(KZT), 398);
        public static readonly ECurrencies KGS = new ECurrencies(nameof(KGS), 417);
        public static readonly ECurrencies GEL = new ECurrencies(nameof(GEL), 981);
        public static readonly ECurrencies AMD = new ECurrencies(nameof(AMD), 51);
        public static readonly ECurrencies RSD = new ECurrencies(nameof(RSD), 941);
        public static readonly ECurrencies MDL = new ECurrencies(nameof(MDL), 498);
        public static readonly ECurrencies ZAR = new ECurrencies(nameof(ZAR), 710);

        private ECurrencies(string alpha3Code, int numericCode) : base(alpha3Code, numericCode)
        {
        }

        /// <summary>
        /// ISO 4217 letter code, e.g. "BGN".
        /// </summary>
        public string Alpha3Code => Name;

        /// <summary>
        /// ISO 4217 number, e.g. 975.
        /// </summary>
        public int NumericCode => Value;
    }
}
