using System.Threading.Tasks;

namespace BuildingBlocks.Services.Activation
{
    /// <summary>
    /// Licence checks and activation through the licence server.
    /// </summary>
    public interface IActivationService
    {
        /// <summary>
        /// Licence status of a serial number.
        /// </summary>
        Task<IActivationResponse> GetStatusAsync(string serialNumber);

        /// <summary>
        /// Activates a licence key for a serial number.
        /// </summary>
        Task<IActivationResponse> ActivateLicenseAsync(string serialNumber, string licenseKey);

        /// <summary>
        /// Latest version of the program.
        /// </summary>
        Task<IVersionResponse> GetActualAppVersionAsync();

        /// <summary>
        /// Software identifier of this installation.
        /// </summary>
        Task<string> GetSoftwareIdAsync(string defaultSerialNumber);
    }
}
