namespace Telbebex.ExchangeDataService.Enums.DeltaPro
{
    /// <summary>
    /// Specifies available accounting types.
    /// </summary>
    public enum EAccountingTypes
    {
        /// <summary>
        /// Goods purchase.
        /// </summary>
        GoodsPurchase = 1,

        /// <summary>
        /// Goods sale.
        /// </summary>
        GoodsSale = 2,

        /// <summary>
        /// Fuel purchase.
        /// </summary>
        FuelPurchase = 3,

        /// <summary>
        /// Fuel sale.
        /// </summary>
        FuelSale = 4,

        /// <summary>
        /// Service invoice.
        /// </summary>
        ServiceInvoice = 5,

        /// <summary>
        /// Special sales and reclamation.
        /// </summary>
        SpecialSalesAndReclamation = 6,

        /// <summary>
        /// Purchase without document.
        /// </summary>
        PurchaseWithoutDocument = 7,

        /// <summary>
        /// Write off goods by accounting value.
        /// </summary>
        WriteOffGoodsByAccountingValue = 8,

        /// <summary>
        /// Payment to provider.
        /// </summary>
        PaymentToProvider = 9,

        /// <summary>
        /// Client payment.
        /// </summary>
        ClientPayment = 10,

        /// <summary>
        /// Cash report.
        /// </summary>
        CashReport = 11
    }
}
