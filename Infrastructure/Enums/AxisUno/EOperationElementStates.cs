namespace Infrastructure.Enums.AxisUno
{
    /// <summary>
    /// States of the operation screen's elements, sent with OperationElementsStateChangedEventArgs
    /// so the views can move focus, scroll or enable parts of the screen.
    /// </summary>
    public enum EOperationElementStates
    {
        Default,
        Operation,
        AllAvalable,
        AllowedNomenclatureChoiceTable,
        AllItemsRowSelected,
        BacthPallet,
        CancelEditingBeforeSearching,
        ChangeMeasure,
        DocumentIsNew,
        EmptyStorage,
        ItemRecordAdded,
        ItemTableFocused,
        LastOrderItemTextChanged,
        NewItemValue,
        NewOrderList,
        OrderFocuse,
        OrderItemAdded,
        OrderItemEdit,
        OrderItemSearched,
        OrderItemSelectedForEditing,
        OrderScrollToEnd,
        OrdersTableCellFocused,
        PartnerNameEnterPressed,
        PartnersTableFocused,
        PeriodChangedInDebtZReport,
        PossibilityToInputLastOrderItem,
        StorageIsFocussed,
        TotalSumFocuss
    }
}
