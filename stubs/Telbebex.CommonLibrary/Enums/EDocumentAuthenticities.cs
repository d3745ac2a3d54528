// Replaces the document authenticity enum of the maker's common library: whether a printed document
// is the original or a copy.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Original or copy of a printed document.
    /// </summary>
    public enum EDocumentAuthenticities
    {
        Original,
        Copied
    }
}
