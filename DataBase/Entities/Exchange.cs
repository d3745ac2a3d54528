/*
 * One data export record with a date range and an Acct range. The Acct bounds are long like
 * OperationHeader.Acct. ExchangeType is a plain integer column, not an enum.
 */
using System;
using BuildingBlocks.Repositories.Models;

namespace DataBase.Entities
{
    /// <summary>
    /// A data export row.
    /// </summary>
    public class Exchange : IBaseExchange
    {
        public int Id { get; set; }
        public int ExchangeType { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public long AcctFrom { get; set; }
        public long AcctTo { get; set; }
        public string? AppName { get; set; }
        public string? AppKey { get; set; }
    }
}
