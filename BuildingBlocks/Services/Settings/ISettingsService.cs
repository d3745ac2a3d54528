using System;
using System.Collections.Generic;
using BuildingBlocks.Enums;
using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Services.Settings
{
    /// <summary>
    /// The program's settings.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// Raised after the licence data changed.
        /// </summary>
        event Action LicenseDataChanged;

        /// <summary>
        /// Application settings.
        /// </summary>
        Dictionary<ESettingKeys, ISettingsElement> AppSettings { get; }

        /// <summary>
        /// Fiscal device settings.
        /// </summary>
        Dictionary<ESettingKeys, ISettingsElement> FiscalSettings { get; }

        /// <summary>
        /// Card (POS) terminal settings.
        /// </summary>
        Dictionary<ESettingKeys, ISettingsElement> POSTerminalSettings { get; }

        /// <summary>
        /// Language of the program.
        /// </summary>
        ELanguages AppLanguage { get; set; }

        /// <summary>
        /// Country the program works in.
        /// </summary>
        ECountries Country { get; set; }

        /// <summary>
        /// Countries the program supports.
        /// </summary>
        IEnumerable<ECountries> SupportedCountries { get; }

        /// <summary>
        /// Languages the program supports.
        /// </summary>
        IEnumerable<ELanguages> SupportedLanguages { get; }

        /// <summary>
        /// Format of document (account) numbers.
        /// </summary>
        string AcctFormat { get; }

        /// <summary>
        /// Format of dates.
        /// </summary>
        string DateFormat { get; }

        /// <summary>
        /// Format of prices.
        /// </summary>
        string PriceFormat { get; }

        /// <summary>
        /// Format of quantities.
        /// </summary>
        string QtyFormat { get; }

        /// <summary>
        /// Unique sale number of the last sale.
        /// </summary>
        ulong UniqueSaleNumber { get; set; }

        /// <summary>
        /// Expiration date of the licence.
        /// </summary>
        DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Whether the licence is active.
        /// </summary>
        bool IsActiveLicense { get; }

        /// <summary>
        /// Saves the settings of a group.
        /// </summary>
        void UpdateSettings(ESettingGroups group);

        /// <summary>
        /// Reads the stored settings again (after the database was replaced).
        /// </summary>
        void ReloadSettings();

        /// <summary>
        /// Takes over a command-line flag of the program.
        /// </summary>
        void AddAppFlag(string flag);
    }
}
