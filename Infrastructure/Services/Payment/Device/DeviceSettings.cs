/*
 * Builds one string-valued device configuration from either a settings dictionary keyed by
 * ESettingKeys or a device model object, so both sources give the same shape. Login, password and
 * operator code are filled only for fiscal printers and otherwise stay null.
 */
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using System.Collections.Generic;
using Telbebex.DeviceService.Interfaces;

namespace Infrastructure.Services.Payment.Device
{
	public class DeviceSettings : IDeviceSettings
	{
		/// <summary>
		/// Each key read here must exist, since the dictionary indexer throws on a missing key; the
		/// Login, Password and OperatorCode keys are needed only when isFiscalPrinter is true.
		/// </summary>
		public DeviceSettings(Dictionary<ESettingKeys, ISettingsElement> settings, bool isFiscalPrinter)
        {
            Manufacturer = settings[ESettingKeys.Manufacturer].ParseTo<string>();
            ModelType = settings[ESettingKeys.ModelType].ParseTo<string>();
            ModelName = settings[ESettingKeys.ModelName].ParseTo<string>();
            Protocol = settings[ESettingKeys.Protocol].ParseTo<string>();
            SerialPort = settings[ESettingKeys.SerialPort].ParseTo<string>();
            BaudRate = settings[ESettingKeys.BaudRate].ParseTo<string>();
            IPAddress = settings[ESettingKeys.IPAddress].ParseTo<string>();
            IPPort = settings[ESettingKeys.IPPort].ParseTo<string>();
            if(isFiscalPrinter)
            {
                Login = settings[ESettingKeys.Login].ParseTo<string>();
                Password = settings[ESettingKeys.Password].ParseTo<string>();
                OperatorCode = settings[ESettingKeys.OperatorCode].ParseTo<string>();
            }
        }

        /// <summary>
        /// Manufacturer, ModelType, ModelName and Protocol fall back to an empty string when their
        /// source is null, while SerialPort and IPAddress are copied as given and may be null.
        /// </summary>
        public DeviceSettings(BuildingBlocks.Services.Models.IDeviceSettings device, bool isFiscalPrinter)
        {
            Manufacturer = device.Manufacturer?.Value?.ToString() ?? string.Empty;
            // The model's Value becomes ModelType and its Key becomes ModelName, so one pair feeds
            // two properties.
            ModelType = device.Model?.Value?.ToString() ?? string.Empty;
            ModelName = device.Model?.Key?.ToString() ?? string.Empty;
            Protocol = device.Protocol?.Value?.ToString() ?? string.Empty;
            SerialPort = device.SerialPort;
            // Numeric values are turned into text to fit the string properties.
            BaudRate = device.BaudRate.ToString();
            IPAddress = device.IPAddress;
            IPPort = device.IPPort.ToString();
            if (isFiscalPrinter)
            {
                Login = device.Login;
                Password = device.Password;
                OperatorCode = device.OperatorCode.ToString();
            }
        }

        public override string Manufacturer { get; set; }
        public override string ModelType { get; set; }
        public override string ModelName { get; set; }
        public override string Protocol { get; set; }
        public override string SerialPort { get; set; }
        public override string BaudRate { get; set; }
        public override string IPAddress { get; set; }
        public override string IPPort { get; set; }
        /// <summary>
        /// These stay null unless a constructor ran with isFiscalPrinter set to true.
        /// </summary>
        public override string? Login { get; set; }
        public override string? Password { get; set; }
        public override string? OperatorCode { get; set; }
    }
}
