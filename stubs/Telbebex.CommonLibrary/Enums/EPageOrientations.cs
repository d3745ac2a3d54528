// Stands in for the page-orientation enum of the maker's common library. The print form names the
// values Vertical/Horizontal, the document services Portrait/Landscape: both pairs are kept.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Orientation of a printed page.
    /// </summary>
    public enum EPageOrientations
    {
        Portrait = 0,
        Vertical = Portrait,
        Landscape = 1,
        Horizontal = Landscape
    }
}
