/*
 * Each region holds the keys of one area: company, document, online shop, application, device,
 * local, phone server, and scanner and scales settings. No member has an explicit value, so each
 * takes its position as its number. Inserting or reordering members therefore changes the numbers
 * of all later members.
 */
namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Keys of the stored settings.
    /// </summary>
    public enum ESettingKeys
    {
        #region Company
        /// <summary>
        /// The upper-case COMPANY_ keys and the Company_ keys below name much the same fields in
        /// two spellings. They are separate members with separate numbers, not aliases.
        /// </summary>
        COMPANY_NAME,
        COMPANY_PRINCIPAL,
        COMPANY_CITY,
        COMPANY_ADDRESS,
        COMPANY_PHONE,
        COMPANY_EMAIL,
        COMPANY_TAXNUMBER,
        COMPANY_VATNUMBER,
        COMPANY_BANK_NAME,
        COMPANY_BANK_BIC,
        COMPANY_IBAN,
        Company_Name,
        Company_StoreName,
        Company_City,
        Company_Address,
        Company_ResponsiblePerson,
        Company_Phone,
        Company_RegistrationNumber,
        Company_VATNumber,
        Company_Bank,
        Company_BankBIC,
        Company_IBAN,
        StoreTaxNumber,
        #endregion

        #region Documents
        /// <summary>
        /// Company data for the Documents region is kept under keys of its own, apart from the
        /// company keys above.
        /// </summary>
        DocsCompanyName,
        DocsCompanyDirector,
        DocsCompanyCity,
        DocsCompanyAddress,
        DocsCompanyPhone,
        DocsCompanyEmail,
        DocsCompanyTaxNumber,
        DocsCompanyVATNumber,
        DocsCompanyBank,
        DocsCompanyBIC,
        DocsCompanyIBANAccount,
        #endregion

        #region Online shop / NAP
        OnlineShopNumber,
        OnlineShopType,
        OnlineShopDomainName,
        OnlineType,
        OnlineDomain,
        NAPInternetCafeName,
        NAPOnlineShopNumber,
        NAPOnlineShopType,
        #endregion

        #region Application
        SerialNumber,
        UniqueSaleNumber,
        UpdateOption,
        /// <summary>
        /// OperatorCode and FISCAL_DEVICE_OPERATOR_CODE are distinct members with distinct numbers.
        /// </summary>
        OperatorCode,
        FISCAL_DEVICE_OPERATOR_CODE,
        #endregion

        #region Devices
        Manufacturer,
        ModelType,
        ModelName,
        Protocol,
        SerialPort,
        BaudRate,
        IPAddress,
        IPPort,
        Login,
        Password,
        /// <summary>
        /// The POSTerminal keys repeat the unprefixed device keys above with a prefix, so the
        /// terminal's connection settings are kept apart from theirs.
        /// </summary>
        POSTerminalIsUsed,
        POSTerminalManufacturer,
        POSTerminalModel,
        POSTerminalModelString,
        POSTerminalProtocol,
        POSTerminalSerialPort,
        POSTerminalBaudRate,
        POSTerminalIPAddress,
        POSTerminalIPPort,
        #endregion
        #region Local (kept by the settings service)
        AppLanguage,
        Country,
        ExpirationDate,
        #endregion

        #region AxisCloud (phone application server)
        AxisCloudIsUsed,
        AxisCloudPort,
        AxisCloudLogin,
        AxisCloudPassword,
        #endregion

        #region Scanner and scales (group Devices)
        ScannerSerialPort,
        ScalesModel,
        ScalesSerialPort,
        ScalesBaudRate,
        ScalesIPAddress,
        ScalesIPPort,
        #endregion
    }
}
