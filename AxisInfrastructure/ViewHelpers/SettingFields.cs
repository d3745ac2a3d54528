/*
 * Fixed input limits for settings fields: each field's maximum text length and, for some fields,
 * the EInputDataCheckers flags naming the character classes it accepts. Every value is a constant
 * returned by an expression-bodied property.
 */
using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers
{
    public class SettingFields
    {
        public int LoginMaxLength => 255;
        public int PasswordMaxLength => 255;
        public int OnlineShopNumberMaxLength => 255;
        public int OnlineShopDomainNameMaxLength => 255;
        public int USNMaxLength => 7;
        public EInputDataCheckers AllowedUSNCharacters => EInputDataCheckers.Number;
        public int OperatorCodeMaxLength => 4;
        public EInputDataCheckers AllowedOperatorCodeCharacters => EInputDataCheckers.Number;
        public int IPAddressMaxLength => 15;
        /// <summary>
        /// Three character classes combined with bitwise OR; the 15-character limit above fits a
        /// dotted address such as 255.255.255.255.
        /// </summary>
        public EInputDataCheckers AllowedIPAddressCharacters => EInputDataCheckers.Number | EInputDataCheckers.Minus | EInputDataCheckers.Dot;
        public int IPPortMaxLength => 5;
        public EInputDataCheckers AllowedIPPortCharacters => EInputDataCheckers.Number;
        public int DeviceLoginMaxLength => 16;
        public EInputDataCheckers AllowedDeviceLoginCharacters => EInputDataCheckers.Number;
        public int DevicePasswordMaxLength => 16;
        public EInputDataCheckers AllowedDevicePasswordCharacters => EInputDataCheckers.Number;
        public int LicenseCodeMaxLength => 255;
    }
}
