// Stands in for the session-settings models of the card-terminal driver library.
using System.Globalization;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models
{
    /// <summary>
    /// Which terminal, where, for which country and currency.
    /// </summary>
    public class SelectedSettingsPinPad
    {
        public SupportedCountriesEnum SupportedCountriesEnum { get; set; }
        public CultureInfo Language { get; set; }
        public int CurrenciCode { get; set; }
        public string TerminalID { get; set; }
        public SupportedPinPadsEnum PinPadName { get; set; }
        public string PortName { get; set; }
        public int BaudRateConnection { get; set; }
    }

    /// <summary>
    /// Settings of a terminal session.
    /// </summary>
    public class BasePinPadSettings
    {
        public BasePinPadSettings(SelectedSettingsPinPad settings)
        {
            Settings = settings;
        }

        public SelectedSettingsPinPad Settings { get; }
    }
}
