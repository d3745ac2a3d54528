// Replaces the language smart enum of the maker's common library: each language with its
// LanguageEnums key, ISO 639-1 code and culture code.
using Ardalis.SmartEnum;

namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Interface languages (smart enum).
    /// </summary>
    public sealed class ELanguages : SmartEnum<ELanguages>
    {
        public static readonly ELanguages Bulgarian = new ELanguages(nameof(Bulgarian), 1, LanguageEnums.strBg_BG, "bg", "bg-BG");
        public static readonly ELanguages English = new ELanguages(nameof(English), 2, LanguageEnums.strEn_EN, "en", "en-US");
        public static readonly ELanguages German = new ELanguages(nameof(German), 3, LanguageEnums.strGe_DE, "de", "de-DE");
        public static readonly ELanguages Russian = new ELanguages(nameof(Russian), 4, LanguageEnums.strRu_RU, "ru", "ru-RU");
        public static readonly ELanguages Turkish = new ELanguages(nameof(Turkish), 5, LanguageEnums.strTr_TR, "tr", "tr-TR");
        public static readonly ELanguages Albanian = new ELanguages(nameof(Albanian), 6, LanguageEnums.strAl_AL, "sq", "sq-AL");
        public static readonly ELanguages Serbian = new ELanguages(nameof(Serbian), 7, LanguageEnums.strSr_SR, "sr", "sr-RS");
        public static readonly ELanguages Romanian = new ELanguages(nameof(Romanian), 8, LanguageEnums.strRo_RO, "ro", "ro-RO");
        public static readonly ELanguages Greek = new ELanguages(nameof(Greek), 9, LanguageEnums.strGr_GR, "el", "el-GR");
        public static readonly ELanguages Armenian = new ELanguages(nameof(Armenian), 10, LanguageEnums.strHy_AM, "hy", "hy-AM");
        public static readonly ELanguages Georgian = new ELanguages(nameof(Georgian), 11, LanguageEnums.strKa_GE, "ka", "ka-GE");
        public static readonly ELanguages Spanish = new ELanguages(nameof(Spanish), 12, LanguageEnums.strEs_ES, "es", "es-ES");
        public static readonly ELanguages Ukrainian = new ELanguages(nameof(Ukrainian), 13, LanguageEnums.strUk_UA, "uk", "uk-UA");
        public static readonly ELanguages Polish = new ELanguages(nameof(Polish), 14, LanguageEnums.strPl_PL, "pl", "pl-PL");
        public static readonly ELanguages Latvian = new ELanguages(nameof(Latvian), 15, LanguageEnums.strLv_LV, "lv", "lv-LV");
        public static readonly ELanguages Finnish = new ELanguages(nameof(Finnish), 16, LanguageEnums.strFi_FI, "fi", "fi-FI");
        public static readonly ELanguages Arabic = new ELanguages(nameof(Arabic), 17, LanguageEnums.strAr_AR, "ar", "ar-SA");
        public static readonly ELanguages Turkmen = new ELanguages(nameof(Turkmen), 18, LanguageEnums.strTm_TM, "tk", "tk-TM");
        public static readonly ELanguages French = new ELanguages(nameof(French), 19, LanguageEnums.strFr_FR, "fr", "fr-FR");
        public static readonly ELanguages Kazakh = new ELanguages(nameof(Kazakh), 20, LanguageEnums.strKk_KK, "kk", "kk-KZ");

        /// <summary>
        /// For XmlSerializer only (a model holds an ELanguages property); it is no language.
        /// </summary>
        private ELanguages() : base(nameof(ELanguages), 0)
        {
        }

        private ELanguages(string name, int value, LanguageEnums enumValue, string alpha2Code, string combineCode) : base(name, value)
        {
            EnumValue = enumValue;
            Alpha2Code = alpha2Code;
            CombineCode = combineCode;
        }

        /// <summary>
        /// The language key.
        /// </summary>
        public LanguageEnums EnumValue { get; }

        /// <summary>
        /// ISO 639-1 code, e.g. "bg".
        /// </summary>
        public string Alpha2Code { get; }

        /// <summary>
        /// Culture code, e.g. "bg-BG".
        /// </summary>
        public string CombineCode { get; }

        /// <summary>
        /// ISO 639-2 code, e.g. "bul" (from the culture).
        /// </summary>
        public string Alpha3Code => System.Globalization.CultureInfo.GetCultureInfo(CombineCode).ThreeLetterISOLanguageName;
    }
}
