using System.Collections.Generic;
using AxisDomain.Enums;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using AxisDomain.States;
using Telbebex.CommonLibrary.Enums;

namespace AxisDomain.Operations
{
    /// <summary>
    /// A stock-taking: books the difference between the counted quantity of each line and the stock.
    /// </summary>
    public class AxisStockTaking : AxisOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisStockTaking"/> class.
        /// </summary>
        /// <param name="domainMode">Domain mode.</param>
        /// <param name="lotMethod">How the stock lots are kept.</param>
        /// <param name="controlStates">Controls the operation works under.</param>
        /// <param name="priceMode">Mode purchase prices are taken by.</param>
        /// <param name="helper">Source of the stored stock.</param>
        public AxisStockTaking(EDomainModes domainMode, ELotMethods lotMethod, List<EControlStates> controlStates, EPurchasePriceModes priceMode, INomenclatureHelper helper)
            : base(EOperTypes.StockTaking, EOperationSigns.UnknownOperationSign, domainMode, lotMethod, controlStates, priceMode, helper)
        {
        }

        /// <inheritdoc/>
        /// <remarks>The counted quantity less the stock; a surplus comes in at the line's purchase price.</remarks>
        protected override decimal GetStockMovement(IAxisOperationProduct product, decimal balanceQty) => product.Qty - balanceQty;
    }
}
