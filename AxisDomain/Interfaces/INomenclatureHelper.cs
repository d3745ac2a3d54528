using System.Collections.Generic;
using AxisDomain.Operations.OperationElement;

namespace AxisDomain.Interfaces
{
    /// <summary>
    /// Gives the domain the stored stock of the nomenclatures.
    /// </summary>
    public interface INomenclatureHelper
    {
        /// <summary>
        /// Gets the stock lots of a product as they are stored now.
        /// </summary>
        /// <param name="productId">Id of the product.</param>
        /// <returns>The lots; each element's Id is its store record's id.</returns>
        IReadOnlyList<AxisStockElement> GetStockElements(long productId);
    }
}
