/*
 * Wraps one device-service terminal connection behind IPOSTerminalDevice. The two static entry
 * points do the blocking connect on a thread-pool task. CheckConnectionAsync probes settings
 * supplied by the caller and returns a status with a message. CreateInstanceAsync builds device
 * settings from the stored POS terminal settings, or takes edited ones, and returns a wrapper or
 * null. The private constructor records whether the service was connected at that moment, and
 * PayAsync and EndDayAsync forward to that same service instance.
 */
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using IDeviceSettings = BuildingBlocks.Services.Models.IDeviceSettings;
using Infrastructure.Models.BaseModels;
using Infrastructure.Models.Payment;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService;

namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// A card terminal driven through the device service's <see cref="POSTerminalService"/>.
    /// </summary>
    public class RealPOSTerminal : IPOSTerminalDevice
    {
        /// <summary>
        /// The instance returned by POSTerminalService.Instance; every payment and end-of-day call
        /// goes through it.
        /// </summary>
        private readonly POSTerminalService terminalService;
        private readonly ILoggerService loggerService;

        private RealPOSTerminal(POSTerminalService terminalService, ILoggerService loggerService)
        {
            this.terminalService = terminalService;
            this.loggerService = loggerService;
            // Read once at construction; the getter-only property does not follow later connects
            // or disconnects of the service.
            POSTerminalIsInitialized = terminalService.IsConnected;
        }

        public bool POSTerminalIsInitialized { get; }

        /// <summary>
        /// Connects to the terminal the settings describe; false with a message when it does not
        /// answer.
        /// </summary>
        public static Task<(bool isAvailable, string message)> CheckConnectionAsync(IDeviceExtendedSettings settings, ECountries country)
        {
            // Task.Run keeps the possibly slow connection attempt off the caller's thread.
            return Task.Run(() =>
            {
                // Settings that already implement IDeviceSettings are used as they are, otherwise
                // their connection fields are copied into a new DeviceSettingsModel. Null settings
                // give a null device, so no terminal is contacted and the result is (false,
                // message).
                IDeviceSettings device = settings as IDeviceSettings ?? (settings is null ? null : new DeviceSettingsModel(null)
                {
                    Manufacturer = settings.Manufacturer,
                    Model = settings.Model,
                    Protocol = settings.Protocol,
                    SerialPort = settings.SerialPort,
                    BaudRate = settings.BaudRate,
                    IPAddress = settings.IPAddress,
                    IPPort = settings.IPPort,
                });
                // A null device or a null service from Instance both end as "not connected" below.
                POSTerminalService service = device is null ? null : POSTerminalService.Instance(new DeviceSettings(device, false), country);
                bool connected = service is not null && service.IsConnected;
                // The message is empty on success and carries the fixed text only when the
                // connection failed.
                return (connected, connected ? string.Empty : "The POS terminal is not connected!");
            });
        }

        /// <summary>
        /// The terminal of the stored POS terminal settings, or of <paramref name="edited"/> when it is
        /// given; null when it can not be created.
        /// </summary>
        public static Task<RealPOSTerminal?> CreateInstanceAsync(ISettingsService settingsService, ILoggerService loggerService, IDeviceSettings? edited = null)
        {
            return Task.Run(() =>
            {
                // Each value is read by its ESettingKeys key and converted with ParseTo to the
                // type the model field needs.
                var settings = settingsService.POSTerminalSettings;
                // Model takes two keys, POSTerminalModelString and POSTerminalModel, while the
                // other KeyValueModel fields take one.
                var device = new DeviceSettingsModel(null)
                {
                    Manufacturer = new KeyValueModel(settings[ESettingKeys.POSTerminalManufacturer].ParseTo<string>()),
                    Model = new KeyValueModel(settings[ESettingKeys.POSTerminalModelString].ParseTo<string>(), settings[ESettingKeys.POSTerminalModel].ParseTo<string>()),
                    Protocol = new KeyValueModel(settings[ESettingKeys.POSTerminalProtocol].ParseTo<string>()),
                    SerialPort = settings[ESettingKeys.POSTerminalSerialPort].ParseTo<string>(),
                    BaudRate = settings[ESettingKeys.POSTerminalBaudRate].ParseTo<int>(),
                    IPAddress = settings[ESettingKeys.POSTerminalIPAddress].ParseTo<string>(),
                    IPPort = settings[ESettingKeys.POSTerminalIPPort].ParseTo<int>(),
                };
                // Edited settings, when given, replace the stored ones entirely; the country
                // always comes from settingsService.
                POSTerminalService service = POSTerminalService.Instance(new DeviceSettings(edited ?? device, false), settingsService.Country);
                // Only a null service gives null; a service that exists but is not connected still
                // yields a wrapper whose POSTerminalIsInitialized is false.
                return service is null ? null : new RealPOSTerminal(service, loggerService);
            });
        }

        public async Task<IPOSTerminalResult> PayAsync(decimal amount)
        {
            // The device-service result is cast to POSTerminalResultModel so callers receive the
            // IPOSTerminalResult shape.
            return (POSTerminalResultModel)await terminalService.PayAsync(amount);
        }

        public async Task<IPOSTerminalResult> EndDayAsync()
        {
            // Same forwarding and cast as PayAsync, for the terminal's end-of-day call.
            return (POSTerminalResultModel)await terminalService.EndDayPOSTerminalAsync();
        }
    }
}
