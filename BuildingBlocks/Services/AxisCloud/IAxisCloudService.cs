using System;

namespace BuildingBlocks.Services.AxisCloud
{
    /// <summary>
    /// Link to the phone application server.
    /// </summary>
    public interface IAxisCloudService
    {
        /// <summary>
        /// Raised when the server starts or stops; true while it serves.
        /// </summary>
        event Action<bool> ConnectionStateChanged;

        /// <summary>
        /// Whether the server serves the phone application.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// State of the server as text (the last error, when there was one).
        /// </summary>
        string StatusDescription { get; }

        /// <summary>
        /// Starts the server when the settings say it is used (port, login and password from the settings); otherwise stops it.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the server.
        /// </summary>
        void Stop();
    }
}
