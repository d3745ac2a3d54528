/*
 * A print line whose BalanceQty is declared again with new, hiding the inherited member.
 */
using BuildingBlocks.Repositories.Models;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisPrintItem : IBaseOperationDetails
    {
        new decimal BalanceQty { get; }
    }
}
