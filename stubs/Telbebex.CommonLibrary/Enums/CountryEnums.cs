// Replaces the country-key enum of the maker's common library. The two-letter members are the
// ISO 3166 codes of the named countries and share their values.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Countries the program can be set up for.
    /// </summary>
    public enum CountryEnums
    {
        /// <summary>
        /// No particular country.
        /// </summary>
        ANY = 0,
        Bulgaria,
        Russia,
        Greece,
        Armenia,
        Thailand,
        Vietnam,
        Romania,
        Ukraine,
        Serbia,
        Kazakhstan,
        Kyrgyzstan,
        Georgia,
        Moldova,
        USA,
        SouthAfrica,
        /// <summary>
        /// The European Union.
        /// </summary>
        Eu,

        BG = Bulgaria,
        RU = Russia,
        AM = Armenia,
        RS = Serbia,
        KZ = Kazakhstan,
        KG = Kyrgyzstan,
        GE = Georgia,
        MD = Moldova
    }
}
