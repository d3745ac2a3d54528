using BuildingBlocks.Attributes;

namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// AxisDomain (0) is the default value.
    /// </summary>
    public enum EDomainTypes
    {
        [LocalizationKey("mnuAxisComMode")]
        AxisDomain,

        /// <summary>Nomenclature domain of version 1.0 (items, groups, partners with stock lots); NomenclatureHelper builds its models.</summary>
        Axis10,

        /// <summary>Nomenclature domain of version 1.1 (not built by NomenclatureHelper).</summary>
        Axis11,

        /// <summary>The name the sale program uses for the <see cref="Axis10"/> domain.</summary>
        Nomenclature = Axis10,

        /// <summary>The name the document program uses for the <see cref="Axis10"/> domain.</summary>
        MainInfo = Axis10,
    }
}
