using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// Each settings section carries the localization key of its hint. Values follow declaration
    /// order, so Company is 0 and License is 9.
    /// </summary>
    public enum ESettingsParameters
    {
        [LocalizationKey("hintCompanyInformation")]
        Company,
        [LocalizationKey("hintWorkplaceSettings")]
        WorkingMode,
        [LocalizationKey("hintFiscalSettings")]
        FiscalDevice,
        [LocalizationKey("msgPOSSettingMessage")]
        POSTerminal,
        [LocalizationKey("hintScaleSettings")]
        Scales,
        [LocalizationKey("hintExternalScannerSettings")]
        Scanner,
        [LocalizationKey("mnuAxisCloudSettings")]
        AxisCloud,
        [LocalizationKey("hintBackUpSettings")]
        BackUpOption,
        [LocalizationKey("hintApplicationLanguage")]
        AppLanguage,

        [LocalizationKey("hintLicenseSettings")]
        License,

        // Sections of the sale program's settings screen, named by their title keys.
        [LocalizationKey("hintCompanyInformation")]
        strCompany,
        [LocalizationKey("hintFiscalSettings")]
        strPrinter,
        [LocalizationKey("strServices")]
        strServices,
        [LocalizationKey("hintScaleSettings")]
        strScales,
        [LocalizationKey("hintExternalScannerSettings")]
        strReader,
        [LocalizationKey("strDisplay")]
        strDisplay,
        [LocalizationKey("hintLicenseSettings")]
        strLicenseCheck,
        [LocalizationKey("strDrawers")]
        strDrawers,
        [LocalizationKey("strRounding")]
        strRounding,
        [LocalizationKey("hintBackUpSettings")]
        Backup,
    }
}
