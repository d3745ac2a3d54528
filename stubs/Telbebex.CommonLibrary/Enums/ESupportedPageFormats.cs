// Stands in for the supported page-format enum of the maker's common library; each format carries
// its ISO/US size in millimetres.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Page formats the documents can be printed on.
    /// </summary>
    public enum ESupportedPageFormats
    {
        [PageSize(215.9, 279.4)]
        Letter,
        [PageSize(215.9, 355.6)]
        Legal,
        [PageSize(297, 420)]
        A3,
        [PageSize(210, 297)]
        A4,
        [PageSize(148, 210)]
        A5,
        [PageSize(105, 148)]
        A6,
        [PageSize(182, 257)]
        B5
    }
}
