/*
 * Supplies fixed input limits for company form fields: a maximum length for each field and, for
 * some, a flag set of allowed character checkers. Every property is computed and returns a
 * constant, so instances hold no state.
 */
using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers;

public class CompanyFields
{
    // Properties: Public

    public int NameMaxLength =>
        255;

    public int PrincipalMaxLength =>
        255;

    /// <summary>
    /// Combines two checker flags with a bitwise OR, so both Letters and Decimal are set in the one
    /// value.
    /// </summary>
    public EInputDataCheckers AllowedPrincipalCharacters =>
        EInputDataCheckers.Letters | EInputDataCheckers.Decimal;

    public int CityMaxLength =>
        255;

    /// <summary>
    /// None sets no checker flag for the city field, unlike the principal field above it.
    /// </summary>
    public EInputDataCheckers AllowedCityCharacters =>
        EInputDataCheckers.None;

    public int AddressMaxLength =>
        255;

    public int PhoneMaxLength =>
        255;

    public int EmailMaxLength =>
        64;

    public int TaxNumberMaxLength =>
        20;

    public EInputDataCheckers AllowedTaxNumberCharacters =>
        EInputDataCheckers.Number;

    public int VATNumberMaxLength =>
        16;

    public EInputDataCheckers AllowedVATNumberCharacters =>
        EInputDataCheckers.Number | EInputDataCheckers.Letters;

    public int BankNameMaxLength =>
        255;

    public int BankBICMaxLength =>
        8;

    public EInputDataCheckers AllowedBankBICCharacters =>
        EInputDataCheckers.Number | EInputDataCheckers.Letters;

    public int IBANMaxLength =>
        32;

    public EInputDataCheckers AllowedIBANCharacters =>
        EInputDataCheckers.Number | EInputDataCheckers.Letters;

    public int CardNumberMaxLength =>
        20;

    public EInputDataCheckers AllowedCardNumberCharacters =>
        EInputDataCheckers.Number | EInputDataCheckers.Letters;
}
