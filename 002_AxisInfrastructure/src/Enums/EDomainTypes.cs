using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// With only one member, AxisDomain is also the default value.
    /// </summary>
    public enum EDomainTypes
    {
        [LocalizationKey("mnuAxisComMode")]
        AxisDomain,
    }
}
