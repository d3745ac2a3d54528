using System;
using System.Threading.Tasks;

namespace BuildingBlocks.Services.Protective
{
    /// <summary>
    /// Licence protection of the program.
    /// </summary>
    public interface IProtectiveService
    {
        /// <summary>
        /// Raised when the licence state changed.
        /// </summary>
        event Action LicenseStateChanged;

        /// <summary>
        /// Whether the licence is active (its expiration date is not past).
        /// </summary>
        bool IsActiveLicense { get; }

        /// <summary>
        /// The date the licence expires.
        /// </summary>
        DateTime ExpirationDate { get; }

        /// <summary>
        /// Asks the activation server for the licence of this installation and keeps what it confirms.
        /// </summary>
        Task<bool> CheckLicenseAsync();
    }
}
