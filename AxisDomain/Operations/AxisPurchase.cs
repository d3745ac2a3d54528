using System.Collections.Generic;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using AxisDomain.States;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Operations
{
    /// <summary>
    /// A purchase: puts the quantity of each line into stock as a new lot at the price paid.
    /// </summary>
    public class AxisPurchase : AxisOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisPurchase"/> class.
        /// </summary>
        /// <param name="domainMode">Domain mode.</param>
        /// <param name="lotMethod">How the stock lots are kept.</param>
        /// <param name="controlStates">Controls the operation works under.</param>
        /// <param name="priceMode">Mode purchase prices are taken by.</param>
        /// <param name="helper">Source of the stored stock.</param>
        public AxisPurchase(EDomainModes domainMode, ELotMethods lotMethod, List<EControlStates> controlStates, EPurchasePriceModes priceMode, INomenclatureHelper helper)
            : base(EOperTypes.Purchase, EOperationSigns.UnknownOperationSign, domainMode, lotMethod, controlStates, priceMode, helper)
        {
        }

        /// <inheritdoc/>
        /// <remarks>The quantity comes in.</remarks>
        protected override decimal GetStockMovement(IAxisOperationProduct product, decimal balanceQty) => product.Qty;

        /// <summary>
        /// Gets the price paid for a unit: the amount over the quantity, or the price when the quantity is 0.
        /// </summary>
        /// <param name="product">The line.</param>
        /// <returns>Price of a unit.</returns>
        protected override decimal GetIncomePrice(IAxisOperationProduct product) => product.Qty != 0 ? product.Amount / product.Qty : product.Price;
    }
}
