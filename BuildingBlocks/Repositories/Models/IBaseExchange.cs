using System;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// One data export: the format (the value of the exchange enum), the period and the operation
    /// numbers it held, and the application it was made for.
    /// </summary>
    public interface IBaseExchange
    {
        int Id { get; }
        int ExchangeType { get; }
        DateTime Date { get; }
        DateTime DateFrom { get; }
        DateTime DateTo { get; }
        long AcctFrom { get; }
        long AcctTo { get; }
        string AppName { get; }
        string AppKey { get; }
    }
}
