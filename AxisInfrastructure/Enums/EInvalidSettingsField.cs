/*
 * Names the settings fields that can fail validation. Each field is tagged with the text key that
 * ValidationFieldName supplies for its message.
 */
using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    internal enum EInvalidSettingsField
    {
        /// <summary>
        /// Unidentified is 0, so it is the default value.
        /// </summary>
        [ValidationFieldName("strHeader")]
        Unidentified,

        [ValidationFieldName("hintEmptyTaxpayerNumber")]
        USN,

        [ValidationFieldName("hintEmptyOperatorCode")]
        OperatorCode,

        [ValidationFieldName("hintEmptyLanguage")]
        Language,
    }
}
