using System;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Scales;
using BuildingBlocks.Services.Settings;
using Splat;
using Telbebex.DeviceService.Enums;

namespace Infrastructure.Services.Scales
{
    /// <summary>
    /// The scales the settings name (ScalesModel with ScalesSerialPort and ScalesBaudRate, or
    /// ScalesIPAddress and ScalesIPPort), weighed through the device service's scales service. The
    /// settings are read on every weighing, so a change takes effect at the next one.
    /// </summary>
    public class ScalesService : IScalesService<EScalesModels>, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Milliseconds the scales have to answer.
        /// </summary>
        private const int TimeOut = 1000;

        private readonly Telbebex.DeviceService.ScalesService scales = new Telbebex.DeviceService.ScalesService();
        /// <summary>
        /// Settings the scales were set up with (model, port, baud rate, address, IP port).
        /// </summary>
        private string[] connection;
        #endregion

        #region Public methods
        /// <summary>
        /// Weight on the scales in grams; -1 when it can not be read (no scales set up, no answer).
        /// </summary>
        public async Task<int> GetWeightAsync()
        {
            return SetUpScales() ? await scales.GetWeightAsync(TimeOut) : -1;
        }

        /// <summary>
        /// Closes the scales' connection.
        /// </summary>
        public void Dispose()
        {
            scales.Dispose();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Sets the scales up from the settings when they changed; false when the settings name no
        /// known model or a connection the model does not support.
        /// </summary>
        private bool SetUpScales()
        {
            ISettingsService settingsService = Locator.Current.GetService<ISettingsService>();
            string Read(ESettingKeys key) => settingsService is not null && settingsService.AppSettings.TryGetValue(key, out ISettingsElement element)
                ? element.Value ?? string.Empty : string.Empty;
            string[] settings = { Read(ESettingKeys.ScalesModel), Read(ESettingKeys.ScalesSerialPort), Read(ESettingKeys.ScalesBaudRate),
                                  Read(ESettingKeys.ScalesIPAddress), Read(ESettingKeys.ScalesIPPort) };
            if (connection is not null && connection.SequenceEqual(settings))
                return true;

            connection = null;
            if (!EScalesModels.TryFromName(settings[0], out EScalesModels model))
                return false;
            try
            {
                // A serial port, when one is set, is preferred to the network.
                if (!string.IsNullOrEmpty(settings[1]))
                    scales.SetSerialScales(model, settings[1], int.TryParse(settings[2], out int baudRate) && baudRate > 0 ? baudRate : model.DefaultBaudRates);
                else
                    scales.SetLanScales(model, settings[3], int.TryParse(settings[4], out int port) ? port : 0);
            }
            catch (Exception)
            {
                return false;
            }

            connection = settings;
            return true;
        }
        #endregion
    }
}
