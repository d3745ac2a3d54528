using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers;

/// <summary>
/// DiscountMaxLength of 2 with digits only limits a group discount to at most two digits.
/// </summary>
public class GroupFields
{
    // Properties: Public

    public int NameMaxLength =>
        255;

    public int DiscountMaxLength =>
        2;

    public EInputDataCheckers AllowedDiscountCharacters =>
        EInputDataCheckers.Number;
}
