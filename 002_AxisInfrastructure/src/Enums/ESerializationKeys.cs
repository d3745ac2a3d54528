namespace AxisInfrastructure.Enums
{
    /// <summary>
    /// Members take implicit values from their position. Inserting or reordering shifts the number
    /// of every later member, which matters wherever a key is kept by its number.
    /// </summary>
    public enum ESerializationKeys
    {
        AddColumns,

        ChoiceOfPartnerIsEnabled,

        LastPartnerID,

        ColRowNumberWidth,

        ColCodeWidth,

        ColBarcodeWidth,

        ColNameWidth,
        ColMeasureWidth,
        ColStoreQuantityWidth,
        ColQuantityWidth,
        ColQuantityGapWidth,
        ColBalancePriceWidth,
        ColPriceWidth,
        ColDiscountWidth,
        ColVATGroupWidth,
        ColAmountWidth,
        ColNoteWidth,
        ColCompanyWidth,
        ColPrincipalWidth,
        ColCityWidth,
        ColAddressWidth,
        ColPhoneWidth,
        ColEMailWidth,
        ColTaxNumberWidth,
        ColVATNumberWidth,
        ColDiscountCardWidth,
        ColAcctWidth,
        ColDateWidth,
        ColSumWidth,
        ColDocumentNumberWidth,
        ColDocumentDateWidth,

        SelectedGroupId,
        SelectedPeriod,
        DateFrom,
        DateTo,

        LastSelectedMeasureUnit,
        LastSelectedPrinter,
    }
}
