/*
 * Describes one code or measure of an item that can be cloned or cast. It raises InvalidMultiplier
 * with the rejected value.
 */
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Models;
using System;

namespace AxisInfrastructure.Interfaces
{
    public interface IAxisItemCode : IBaseItemCode, ICasting<IAxisItemCode>, IClone<IAxisItemCode>
    {
        /// <summary>
        /// A settable identifier that sits alongside the code's own data.
        /// </summary>
        int TempIdentifier { get; set; }
        event Action<IAxisItemCode, double> InvalidMultiplier;
    }
}
