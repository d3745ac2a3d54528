namespace Infrastructure.Enums
{
    /// <summary>
    /// Nomenclature fields a validation rule can report as invalid, so the view can mark the field.
    /// </summary>
    public enum EValidatedNomenclatureFields
    {
        ItemName,
        ItemBarcode,
        ItemCodes,
        ItemGroup,
        ItemMeasure,
        ItemMeasures,
        ItemVATGroup,
        ItemsGroupName,
        PartnerName,
        PartnerEmail,
        PartnerPhone,
        PartnerGroup,
        PartnerTaxNumber,
        PartnerVATNumber,
        PartnersGroupName
    }
}
