using System;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Scan;
using BuildingBlocks.Services.Settings;
using Telbebex.DeviceService;

namespace Infrastructure.Services.Scan
{
    /// <summary>
    /// Barcode scanner on the serial port the settings name (ScannerSerialPort), read through the
    /// device service's <see cref="COMScannerService"/>, which reopens the port when it was lost.
    /// </summary>
    public class ScanService : IScanService, IDisposable
    {
        #region Private fields
        private readonly ISettingsService settingsService;
        private readonly COMScannerService scanner;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts listening on the scanner port of the settings.
        /// </summary>
        /// <param name="settingsService">Settings naming the scanner port.</param>
        public ScanService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
            scanner = new COMScannerService { AutoConnectionEnabled = true };
            scanner.SendScannedBarcode += ScannedBarcode;
            Start();
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with each code read (without its line end).
        /// </summary>
        public event Action<string> SendScannedDataEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Port listened on; null when none.
        /// </summary>
        public string PortName { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// (Re)starts listening on the scanner port of the settings; false when they name none or
        /// the port does not exist.
        /// </summary>
        public bool Start()
        {
            scanner.StopComPortListener();
            PortName = null;
            string port = settingsService.AppSettings.TryGetValue(ESettingKeys.ScannerSerialPort, out ISettingsElement element) ? element.Value : null;
            if (string.IsNullOrEmpty(port))
                return false;

            try
            {
                scanner.StartComPortListener(port);
            }
            catch (ArgumentException)
            {
                return false;
            }

            PortName = port;
            return true;
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Dispose()
        {
            scanner.Dispose();
        }
        #endregion

        #region Private methods
        private void ScannedBarcode(object sender, string data)
        {
            string code = data.Trim('\n');
            if (code.Length > 0)
                SendScannedDataEvent?.Invoke(code);
        }
        #endregion
    }
}
