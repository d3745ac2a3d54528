// Replaces the partner-type enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of partner.
    /// </summary>
    public enum EPartnerTypes
    {
        Common = 0,
        Customer = 1
    }
}
