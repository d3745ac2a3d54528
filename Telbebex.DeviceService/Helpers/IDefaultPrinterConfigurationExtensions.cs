/*
 * Extension helpers that read a printer model's default configuration and decide whether a model
 * is offered for a country and operating system. The port, baud rate, protocol list and model
 * match work like the pin pad versions, reading the Lan and Serial entries of
 * SupportedCommunication. The support checks combine country membership, the plain-printer test in
 * IsPrinter, and the OS flags read by PlatformIsSupported.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Exceptions;
using PrinterService.Enums;
using PrinterService.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Telbebex.DeviceService.Helpers
{
    public static class IDefaultPrinterConfigurationExtensions
    {
        #region IDefaultPrinterConfiguration

        public static int GetDefaultIPPort(this IDefaultPrinterConfiguration printerConfiguration)
        {
            if (printerConfiguration.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Lan))
            {
                // An entry stored under Lan that is not a LanDefaultConfiguration gives null from
                // the as-cast, and reading Port then throws NullReferenceException.
                return (printerConfiguration.SupportedCommunication[SupportedCommunicationEnum.Lan] as LanDefaultConfiguration).Port;
            }

            throw new UnsupportedProtocolException(SupportedCommunicationEnum.Lan);
        }

        public static int GetDefaultBaudRate(this IDefaultPrinterConfiguration printerConfiguration)
        {
            if (printerConfiguration.SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Serial))
            {
                return int.Parse((printerConfiguration.SupportedCommunication[SupportedCommunicationEnum.Serial] as SerialDefaultConfiguration).BaudRate);
            }

            throw new UnsupportedProtocolException(SupportedCommunicationEnum.Serial);
        }

        public static List<IConfiguration> GetSupportedProtocols(this IDefaultPrinterConfiguration selectedPrinterModel)
        {
            // Builds a new list of the configuration values in the dictionary's enumeration order;
            // the protocol keys are dropped.
            return selectedPrinterModel.SupportedCommunication.Select(i => i.Value).ToList();
        }

        /// <summary>
        /// A model counts as a plain printer only when it is not fiscal and its description says it
        /// has a printer, so a fiscal model with a printer gives false.
        /// </summary>
        public static bool IsPrinter(this IDefaultPrinterConfiguration printerConfiguration)
        {
            return !printerConfiguration.IsFiscal && printerConfiguration.DeviceDescription.IsHasPrinter;
        }

        public static bool IsSupportedPrinter(this IDefaultPrinterConfiguration printerConfiguration, SupportedCountriesEnum supportedCountry)
        {
            return printerConfiguration.SupportedCountryEnums.Contains(supportedCountry) && printerConfiguration.IsPrinter();
        }

        public static bool IsSupportedPrinter(this IDefaultPrinterConfiguration printerConfiguration, SupportedCountriesEnum supportedCountry, EOperationSystems oS)
        {
            return printerConfiguration.IsSupportedPrinter(supportedCountry) && printerConfiguration.OSPlatform.PlatformIsSupported(oS);
        }

        /// <summary>
        /// Checks the country only: unlike IsSupportedPrinter it looks at neither IsFiscal nor
        /// IsHasPrinter, so a plain printer configured for the country also passes.
        /// </summary>
        public static bool IsSupportedFiscalDevice(this IDefaultPrinterConfiguration printerConfiguration, SupportedCountriesEnum supportedCountry)
        {
            return printerConfiguration.SupportedCountryEnums.Contains(supportedCountry);
        }

        public static bool IsSupportedFiscalDevice(this IDefaultPrinterConfiguration printerConfiguration, SupportedCountriesEnum supportedCountry, EOperationSystems oS)
        {
            return printerConfiguration.IsSupportedFiscalDevice(supportedCountry) && printerConfiguration.OSPlatform.PlatformIsSupported(oS);
        }

        /// <summary>
        /// Follows the same rule as the pin pad match: an unknown type name gives false, and the
        /// model name comparison is exact and case-sensitive.
        /// </summary>
        public static bool Equals(this IDefaultPrinterConfiguration printerConfiguration, string modelType, string modelName)
        {
            if (System.Enum.IsDefined(typeof(SupportedPrintersEnum), modelType))
            {
                SupportedPrintersEnum model = (SupportedPrintersEnum)System.Enum.Parse(typeof(SupportedPrintersEnum), modelType);
                return printerConfiguration.PrinterType.Equals(model) && printerConfiguration.Name.Equals(modelName);
            }

            return false;
        }

        /// <summary>
        /// MacOS maps to the OSX flag; any operating system value without a case counts as
        /// unsupported.
        /// </summary>
        private static bool PlatformIsSupported(this ISupportedOS supportedOS, EOperationSystems oS)
        {
            switch (oS)
            {
                case EOperationSystems.Windows: return supportedOS.Windows;
                case EOperationSystems.Linux: return supportedOS.Linux;
                case EOperationSystems.MacOS: return supportedOS.OSX;
                case EOperationSystems.Android: return supportedOS.Android;
                default: return false;
            }
        }

        #endregion IDefaultPrinterConfiguration
    }
}
