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

        // Sections of the sale program's settings screen, named by their title keys: the same
        // values as the parameters above, so that the licence section is forced and a footer
        // button opens its section there too.
        [LocalizationKey("hintCompanyInformation")]
        strCompany = Company,
        [LocalizationKey("hintFiscalSettings")]
        strPrinter = FiscalDevice,
        [LocalizationKey("strServices")]
        strServices = POSTerminal,
        [LocalizationKey("hintScaleSettings")]
        strScales = Scales,
        [LocalizationKey("hintExternalScannerSettings")]
        strReader = Scanner,
        [LocalizationKey("strDisplay")]
        strDisplay = AxisCloud,
        [LocalizationKey("hintLicenseSettings")]
        strLicenseCheck = License,
        [LocalizationKey("strDrawers")]
        strDrawers = BackUpOption,
        [LocalizationKey("strRounding")]
        strRounding = AppLanguage,
        [LocalizationKey("hintBackUpSettings")]
        Backup = BackUpOption,
    }
}
