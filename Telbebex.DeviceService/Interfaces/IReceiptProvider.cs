using Telbebex.CommonLibrary.Enums;
using System;
using System.Collections.Generic;

namespace Telbebex.DeviceService.Interfaces
{
    /// <summary>
    /// Service  for retrieving and caching receipt templates.
    /// </summary>
    public interface IReceiptProvider
    {
        /// <summary>
        /// Occurs when an invalid template is read.
        /// </summary>
        event Action<string> InvalidTemplate;
        /// <summary>
        /// Returns the lines of the template for the given receipt type.
        /// </summary>
        IList<string> GetTemplate(EECCheckTypes receiptType);
        /// <summary>
        /// Loads templates into the cache; invalid ones are reported through InvalidTemplate.
        /// </summary>
        void InitTemplates();
    }
}
