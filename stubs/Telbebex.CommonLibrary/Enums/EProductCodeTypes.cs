// Replaces the product-code-type enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of additional product code.
    /// </summary>
    public enum EProductCodeTypes
    {
        OEM = 1
    }
}
