/*
 * Turns a single order item into a PrintItemModel for a stock-taking protocol, and passes any
 * other EOperTypes value to AbstractStage's Invoke. A null request or one that is not an
 * EOperTypes value throws.
 */
using System;
using System.Threading.Tasks;
using Telbebex.CommonLibrary.Enums;
using Infrastructure.Extensions;
using BuildingBlocks.Commands;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;

namespace AxisInfrastructure.Commands
{
    internal class PrepareStockTakingPrintData : AbstractStage
    {
        private readonly IAxisOrderItem item;

        public PrepareStockTakingPrintData(IAxisOrderItem item)
        {
            this.item = item;
        }

        public override async Task<object> Invoke(object request)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request is not EOperTypes)
            {
                throw new InvalidCastException("Function parameter is not EOperTypes!");
            }

            if ((EOperTypes)request == EOperTypes.otStockTakeProtocol)
            {
                // Both the balance quantity and the counted quantity are passed as they stand.
                // Unlike the storage stages, they are not multiplied by the selected measure's
                // Multiplier.
                return new PrintItemModel(
                    default,
                    item.Item,
                    item.BalanceQty,
                    item.Qty,
                    EOperTypes.otStockTakeProtocol.GetOperSign(),
                    item.BalancePrice,
                    item.Price,
                    item.BalanceVAT,
                    item.VAT,
                    item.Discount,
                    item.Amount);
            }
            else
            {
                return await base.Invoke(request);
            }
        }
    }
}
