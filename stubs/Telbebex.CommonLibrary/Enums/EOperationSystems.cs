// Replaces the operating-system enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Operating systems a device driver may run on.
    /// </summary>
    public enum EOperationSystems
    {
        Windows,
        Linux,
        MacOS,
        /// <summary>
        /// Another name of <see cref="MacOS"/>.
        /// </summary>
        MacOSX = MacOS,
        Android,
        IOS
    }
}
