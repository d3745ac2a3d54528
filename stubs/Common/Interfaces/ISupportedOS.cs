// Stands in for the operating-system matrix of the device-common library.
namespace Common.Interfaces
{
    /// <summary>
    /// Operating systems a driver runs on.
    /// </summary>
    public interface ISupportedOS
    {
        bool Windows { get; }
        bool Linux { get; }
        bool OSX { get; }
        bool Android { get; }
    }
}
