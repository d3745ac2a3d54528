// Replaces the user-level enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// User access levels.
    /// </summary>
    public enum EUserLevels
    {
        Cashier = 1
    }
}
