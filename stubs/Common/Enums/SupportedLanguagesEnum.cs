// Stands in for the language enum of the device-common library.
namespace Common.Enums
{
    /// <summary>
    /// Languages a device prints in.
    /// </summary>
    public enum SupportedLanguagesEnum
    {
        English,
        Bulgarian,
        Russian,
        Romanian,
        Ukrainian
    }
}
