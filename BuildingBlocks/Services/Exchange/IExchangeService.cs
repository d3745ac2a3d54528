using System;
using System.Threading.Tasks;
using Telbebex.ExchangeDataService.Enums;

namespace BuildingBlocks.Services.Exchange
{
    /// <summary>
    /// Export and import of data in the supported exchange formats.
    /// </summary>
    public interface IExchangeService
    {
        /// <summary>
        /// Reports the progress of an exchange.
        /// </summary>
        event Action<string> ExchangeDataStatus;

        /// <summary>
        /// Asks for the exchange rate of the given currencies.
        /// </summary>
        event Func<string, Task<decimal>> GetCurrencyRateAsync;

        /// <summary>
        /// Exported data of the account range and period.
        /// </summary>
        Task<string> GetDataForExportAsync(EExchanges exchange, long acctFrom, long acctTo, DateTime dateFrom, DateTime dateTo, string appName, string appKey);

        /// <summary>
        /// Scheme of an exchange format.
        /// </summary>
        Task<string> GetSchemeAsync(EExchanges exchange);

        /// <summary>
        /// Imports the data of a file.
        /// </summary>
        Task SaveImportedData(EExchanges exchange, string filePath);
    }
}
