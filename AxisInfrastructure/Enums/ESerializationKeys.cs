/*
 * Names the keys under which view settings are saved. These include the AddColumns key used by the
 * optional-column enums, the partner choice, one width key per table column, the group and period
 * filters with their dates, the last measure and printer, and a further set of keys for the sale
 * and document programs. Members take implicit ordinals, so their position fixes the number each
 * key has.
 */
namespace AxisInfrastructure.Enums
{
    public enum ESerializationKeys
    {
        /// <summary>
        /// AddColumns is 0. The MapTo attributes on the optional-column enums point to it.
        /// </summary>
        AddColumns,

        ChoiceOfPartnerIsEnabled,

        LastPartnerID,

        /// <summary>
        /// From here on, each key holds the width of one table column.
        /// </summary>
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

        /// <summary>
        /// Keys for the selected group, the chosen period and the start and end dates of the period
        /// filter.
        /// </summary>
        SelectedGroupId,
        SelectedPeriod,
        DateFrom,
        DateTo,

        LastSelectedMeasureUnit,
        LastSelectedPrinter,

        // Keys of the sale and document programs' views (appended, so earlier numbers stay).
        Column3Width,
        Column17Width,
        Address,
        AutoRepricingMode,
        Code,
        ColumnsDiscAdd,
        ColumnsSortingType,
        ColumnsWidth,
        Date,
        DiscountCard,
        DocumentNumber,
        EDPNumber,
        EndFilter,
        IsVisible1,
        IsVisible31,
        ItemPrice,
        MeasureName,
        Name,
        NomenclatureName,
        Note,
        NumberDE,
        OperationName,
        PartnerCode,
        PartnerFullName,
        PartnerName,
        Price,
        PriceAndSum,
        PurchaseInFiats,
        PurchasePrice,
        Quantity,
        SortColumn,
        SortColumn2,
        SortDirection,
        SplitterPosition2,
        StartFilter,
        Sum,
        SumByFiatCurrency,
        SumDiscAdd,
        Telephone,
        TemplateName,
        TouchPanelMode,
        Website,
    }
}
