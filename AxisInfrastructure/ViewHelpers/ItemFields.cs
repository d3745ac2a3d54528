using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers;

/// <summary>
/// Limits for item fields; the barcode length limit of 43 is kept as it stands.
/// </summary>
public class ItemFields
{
    // Properties: Public

    public int CodeMaxLength =>
        64;

    public int BarcodeMaxLength =>
        43;

    public EInputDataCheckers AllowedBarcodeCharacters =>
        EInputDataCheckers.None;

    public int NameMaxLength =>
        255;

    public int PriceMaxLength =>
        64;

    public EInputDataCheckers AllowedPriceCharacters =>
        EInputDataCheckers.Decimal;
}
