using System.Collections.Generic;
using System.Linq;
using AxisDomain.Interfaces;
using AxisDomain.Operations.OperationElement;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;

namespace AxisInfrastructure.Services.Nomenclatures
{
    /// <summary>
    /// Gives the domain the stock lots of an item, read from the stored stock records.
    /// </summary>
    public class BaseNomenclatureHelper : INomenclatureHelper
    {
        private readonly IOperationHeaderRepository operationHeaderRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNomenclatureHelper"/> class.
        /// </summary>
        /// <param name="operationHeaderRepository">Repository of the stored operations and their stock records.</param>
        public BaseNomenclatureHelper(IOperationHeaderRepository operationHeaderRepository)
        {
            this.operationHeaderRepository = operationHeaderRepository;
        }

        /// <summary>
        /// Gets the stock lots of an item: one element per stored stock record (record id, item id,
        /// quantity, price, operation type and date).
        /// </summary>
        /// <param name="productId">Item id.</param>
        public IReadOnlyList<AxisStockElement> GetStockElements(long productId) =>
            operationHeaderRepository.GetStockRecords((int)productId)
                .Select(s => new AxisStockElement(s.Id, productId, s.Qty, s.Price, s.OperType, s.Date))
                .ToList();
    }
}
