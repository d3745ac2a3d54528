// Replaces the country smart enum of the maker's common library: each country with its key, names,
// state languages and currency.
using System.Collections.Generic;
using Ardalis.SmartEnum;

namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Countries (smart enum; the value is the <see cref="CountryEnums"/> number).
    /// </summary>
    public sealed class ECountries : SmartEnum<ECountries>
    {
        public static readonly ECountries Bulgaria = new ECountries(nameof(Bulgaria), CountryEnums.Bulgaria, "Bulgaria", "България", ECurrencies.BGN, ELanguages.Bulgarian);
        public static readonly ECountries Russia = new ECountries(nameof(Russia), CountryEnums.Russia, "Russia", "Россия", ECurrencies.RUB, ELanguages.Russian);
        public static readonly ECountries Greece = new ECountries(nameof(Greece), CountryEnums.Greece, "Greece", "Ελλάδα", ECurrencies.EUR, ELanguages.Greek);
        public static readonly ECountries Armenia = new ECountries(nameof(Armenia), CountryEnums.Armenia, "Armenia", "Հայաստան", ECurrencies.AMD, ELanguages.Armenian);
        public static readonly ECountries Romania = new ECountries(nameof(Romania), CountryEnums.Romania, "Romania", "România", ECurrencies.RON, ELanguages.Romanian);
        public static readonly ECountries Ukraine = new ECountries(nameof(Ukraine), CountryEnums.Ukraine, "Ukraine", "Держава Україна", ECurrencies.UAH, ELanguages.Ukrainian);
        public static readonly ECountries Serbia = new ECountries(nameof(Serbia), CountryEnums.Serbia, "Serbia", "Србија", ECurrencies.RSD, ELanguages.Serbian);
        public static readonly ECountries Kazakhstan = new ECountries(nameof(Kazakhstan), CountryEnums.Kazakhstan, "Kazakhstan", "Қазақстан", ECurrencies.KZT, ELanguages.Kazakh, ELanguages.Russian);
        public static readonly ECountries Kyrgyzstan = new ECountries(nameof(Kyrgyzstan), CountryEnums.Kyrgyzstan, "Kyrgyzstan", "Кыргызстан", ECurrencies.KGS, ELanguages.Russian);
        public static readonly ECountries Georgia = new ECountries(nameof(Georgia), CountryEnums.Georgia, "Georgia", "საქართველო", ECurrencies.GEL, ELanguages.Georgian);
        public static readonly ECountries Moldova = new ECountries(nameof(Moldova), CountryEnums.Moldova, "Moldova", "Moldova", ECurrencies.MDL, ELanguages.Romanian);
        public static readonly ECountries USA = new ECountries(nameof(USA), CountryEnums.USA, "United States", "United States", ECurrencies.USD, ELanguages.English);
        public static readonly ECountries SouthAfrica = new ECountries(nameof(SouthAfrica), CountryEnums.SouthAfrica, "South Africa", "South Africa", ECurrencies.ZAR, ELanguages.English);
        public static readonly ECountries Eu = new ECountries(nameof(Eu), CountryEnums.Eu, "European Union", "European Union", ECurrencies.EUR, ELanguages.English);

        private ECountries(string name, CountryEnums enumValue, string englishName, string nativeName, ECurrencies currency, params ELanguages[] stateLanguages)
            : base(name, (int)enumValue)
        {
            EnumValue = enumValue;
            EnglishName = englishName;
            NativeName = nativeName;
            Currency = currency;
            StateLanguages = stateLanguages;
        }

        /// <summary>
        /// The country key.
        /// </summary>
        public CountryEnums EnumValue { get; }

        /// <summary>
        /// Name in English.
        /// </summary>
        public string EnglishName { get; }

        /// <summary>
        /// Name in the country's first state language.
        /// </summary>
        public string NativeName { get; }

        /// <summary>
        /// State languages, the main one first.
        /// </summary>
        public IList<ELanguages> StateLanguages { get; }

        /// <summary>
        /// The country's currency.
        /// </summary>
        public ECurrencies Currency { get; }

        /// <summary>
        /// The country's flag (PNG). The flag pictures are not in the repository: a blank placeholder.
        /// </summary>
        public byte[] Flag => System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
    }
}
