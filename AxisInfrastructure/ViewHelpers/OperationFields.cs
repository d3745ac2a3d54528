/*
 * Gives length limits and checker flags for operation fields. Some are fixed; the operator number
 * and USN ones are delegated to a private SettingFields instance created in the constructor.
 */
using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers;

public class OperationFields
{
    private readonly SettingFields settingFields;

    public OperationFields()
    {
        settingFields = new SettingFields();
    }

    // Properties: Public

    public int TitleMaxLength =>
        30;

    public int OperatorNumberMaxLength =>
        settingFields.OperatorCodeMaxLength;

    public EInputDataCheckers AllowedOperatorNumberCharacters =>
        settingFields.AllowedOperatorCodeCharacters;

    public int USNMaxLength =>
        settingFields.USNMaxLength;

    /// <summary>
    /// Builds a standard numeric format string that pads with leading zeros to the USN length. If
    /// USNMaxLength were 6, this gives "D6" and 42 formats as "000042". It reads the same value as
    /// USNMaxLength, so the two stay aligned.
    /// </summary>
    public string USNFormat =>
        $"D{settingFields.USNMaxLength}";

    public EInputDataCheckers AllowedUSNCharacters =>
        settingFields.AllowedUSNCharacters;

    public int ReceiptNumberMaxLength =>
        16;

    public EInputDataCheckers AllowedReceiptNumberCharacters =>
        EInputDataCheckers.Number;

    public int FiscalMemoryNumberMaxLength =>
        8;

    public EInputDataCheckers AllowedFiscalMemoryNumberCharacters =>
        EInputDataCheckers.Number;

    public int FiscalDeviceSerialNumberMaxLength =>
        8;

    public EInputDataCheckers AllowedFiscalDeviceSerialNumberCharacters =>
        EInputDataCheckers.Number | EInputDataCheckers.Letters;
}
