// Replaces the language-key enum of the maker's common library: one member per interface language,
// named after its translation key.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Interface languages.
    /// </summary>
    public enum LanguageEnums
    {
        strBg_BG = 1,
        strEn_EN,
        strGe_DE,
        strRu_RU,
        strTr_TR,
        strAl_AL,
        strSr_SR,
        strRo_RO,
        strGr_GR,
        strHy_AM,
        strKa_GE,
        strEs_ES,
        strUk_UA,
        strPl_PL,
        strLv_LV,
        strFi_FI,
        strAr_AR,
        strTm_TM,
        strFr_FR,
        strKk_KK,
        RU = strRu_RU
    }
}
