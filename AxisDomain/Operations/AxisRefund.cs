using System.Collections.Generic;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using AxisDomain.States;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Operations
{
    /// <summary>
    /// A refund to a customer: returns the quantity of each line to stock at its purchase price.
    /// </summary>
    public class AxisRefund : AxisOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisRefund"/> class.
        /// </summary>
        /// <param name="domainMode">Domain mode.</param>
        /// <param name="lotMethod">How the stock lots are kept.</param>
        /// <param name="controlStates">Controls the operation works under.</param>
        /// <param name="priceMode">Mode purchase prices are taken by.</param>
        /// <param name="helper">Source of the stored stock.</param>
        public AxisRefund(EDomainModes domainMode, ELotMethods lotMethod, List<EControlStates> controlStates, EPurchasePriceModes priceMode, INomenclatureHelper helper)
            : base(EOperTypes.Refund, EOperationSigns.NegativeOperationSign, domainMode, lotMethod, controlStates, priceMode, helper)
        {
        }

        /// <inheritdoc/>
        /// <remarks>The quantity comes back.</remarks>
        protected override decimal GetStockMovement(IAxisOperationProduct product, decimal balanceQty) => product.Qty;
    }
}
