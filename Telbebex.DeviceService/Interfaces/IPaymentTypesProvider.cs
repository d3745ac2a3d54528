using Telbebex.CommonLibrary.Enums;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Interfaces
{
    /// <summary>
    /// Service for retrieving payments.
    /// <para>
    /// Used for fiscal devices with paying ability.
    /// </para>
    /// </summary>
    public interface IPaymentTypesProvider
    {
        /// <summary>
        /// Maps each payment type to the text the device uses for it.
        /// </summary>
        Dictionary<EPaymentTypes, string> GetPaymentTypes();
    }
}
