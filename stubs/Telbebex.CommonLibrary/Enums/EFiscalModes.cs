// Replaces the fiscal-mode enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Fiscal modes of a payment type.
    /// </summary>
    public enum EFiscalModes
    {
        Sale = 1
    }
}
