/*
 * Stores and queries operations, meaning headers with their lines, and answers item price and
 * stock lookups. Full builds the shared read query that loads a header with its partner and the
 * partner's group, and each line's item with its group, VAT group and codes. The single-operation,
 * date-range and refund lookups all start from Full, so their results are fully loaded and
 * untracked. AddOperationAsync inserts a header and its lines in one save. GetItemPrice and
 * GetStockRecords run synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IOperationHeaderRepository"/>
    public class OperationHeaderRepository : AbstractRepository, IOperationHeaderRepository
    {
        public OperationHeaderRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <summary>
        /// Operations with their partner and lines (each line with its item, the item's group and VAT group).
        /// </summary>
        internal static IQueryable<OperationHeader> Full(DatabaseContext context) =>
            context.OperationHeaders.AsNoTracking()
                .Include(o => o.Partner).ThenInclude(p => p.Group)
                .Include(o => o.Details).ThenInclude(d => d.Item).ThenInclude(i => i.Group)
                .Include(o => o.Details).ThenInclude(d => d.Item).ThenInclude(i => i.VATGroup)
                .Include(o => o.Details).ThenInclude(d => d.Item).ThenInclude(i => i.Codes)
                .AsSplitQuery();

        /// <inheritdoc/>
        public async Task<int> AddOperationAsync(IBaseOperationHeader operation)
        {
            using var context = CreateContext();
            var entity = new OperationHeader
            {
                OperType = operation.OperType,
                Acct = operation.Acct,
                Date = operation.Date,
                PartnerId = operation.Partner?.Id > 0 ? operation.Partner.Id : null,
                PaymentType = operation.PaymentType,
                Amount = operation.Amount,
                USN = operation.USN,
                ReceiptNumber = operation.ReceiptNumber,
                FiscalMemoryNumber = operation.FiscalMemoryNumber,
                FiscalDeviceSerialNumber = operation.FiscalDeviceSerialNumber,
                Note = operation.Note
            };
            // If Details is null, the header is saved without lines. Each line refers to its item
            // only by Id, so that item must already be stored.
            foreach (IBaseOperationDetails detail in operation.Details ?? new List<IBaseOperationDetails>())
            {
                entity.Details.Add(new OperationDetails
                {
                    ItemId = detail.Item.Id,
                    Qty = detail.Qty,
                    Sign = detail.Sign,
                    BalancePrice = detail.BalancePrice,
                    Price = detail.Price,
                    BalanceVAT = detail.BalanceVAT,
                    VAT = detail.VAT,
                    Discount = detail.Discount,
                    Amount = detail.Amount,
                    Note = detail.Note
                });
            }
            context.OperationHeaders.Add(entity);
            await context.SaveChangesAsync();
            // The save inserts the header and its lines together and assigns their ids.
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<IBaseOperationHeader> GetOperationByIdAsync(int id)
        {
            using var context = CreateContext();
            return await Full(context).FirstOrDefaultAsync(o => o.Id == id);
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseOperationHeader>> GetOperationsAsync(DateTime from, DateTime to, long acctFrom, long acctTo)
        {
            using var context = CreateContext();
            // Both date bounds are inclusive.
            IQueryable<OperationHeader> query = Full(context).Where(o => o.Date >= from && o.Date <= to);
            // An account bound of 0 or less means no limit on that side. For example, acctFrom 0
            // and acctTo 50 returns every account up to and including 50.
            if (acctFrom > 0)
            {
                query = query.Where(o => o.Acct >= acctFrom);
            }
            if (acctTo > 0)
            {
                query = query.Where(o => o.Acct <= acctTo);
            }
            return (await query.OrderBy(o => o.Acct).ThenBy(o => o.Id).ToListAsync()).Cast<IBaseOperationHeader>().ToList();
        }

        /// <inheritdoc/>
        public async Task<long> GetNextAcctAsync()
        {
            using var context = CreateContext();
            // Casting to long? makes MaxAsync return null on an empty table instead of throwing,
            // so the first account is 1. Otherwise the result is the largest Acct plus 1.
            return (await context.OperationHeaders.MaxAsync(o => (long?)o.Acct) ?? 0) + 1;
        }

        /// <inheritdoc/>
        public decimal GetItemPrice(int itemId)
        {
            // Only Purchase lines count. If the item was never bought, the result is 0, the
            // decimal default.
            using var context = CreateContext();
            // The newest delivery line of the item; ordered by the operation's date, then by line id.
            return (from d in context.OperationDetails
                    join o in context.OperationHeaders on d.OperationHeaderId equals o.Id
                    where d.ItemId == itemId && o.OperType == EOperTypes.Purchase
                    orderby o.Date descending, d.Id descending
                    select d.Price).FirstOrDefault();
        }

        /// <inheritdoc/>
        public IList<IBaseStore> GetStockRecords(int itemId)
        {
            using var context = CreateContext();
            // Records are listed oldest first, and Id orders records that share the same date.
            return context.Stores.AsNoTracking().Where(s => s.ItemId == itemId).OrderBy(s => s.Date).ThenBy(s => s.Id)
                          .ToList().Cast<IBaseStore>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBaseOperationHeader> GetRefundData(string usn, long receiptNumber, DateTime receiptDate)
        {
            using var context = CreateContext();
            // Any time on the receipt's day matches. The range runs from that day's midnight up
            // to, but not including, the next midnight; a receipt at 14:30 is matched by any
            // receiptDate on the same day.
            DateTime day = receiptDate.Date;
            DateTime nextDay = day.AddDays(1);
            return await Full(context).FirstOrDefaultAsync(o => o.OperType == EOperTypes.Sale && o.USN == usn &&
                o.ReceiptNumber == receiptNumber && o.Date >= day && o.Date < nextDay);
        }

        /// <inheritdoc/>
        public async Task<IList<string>> GetUniqueSaleNumbersAsync(string fiscalDeviceSerialNumber)
        {
            using var context = CreateContext();
            // A null serial and an empty serial are treated alike, so headers without a serial
            // match a null or empty argument. Only non-empty USNs are returned. If several headers
            // share a USN, it appears more than once.
            string serial = fiscalDeviceSerialNumber ?? string.Empty;
            return await context.OperationHeaders.Where(o => (o.FiscalDeviceSerialNumber ?? string.Empty) == serial && o.USN != null && o.USN != string.Empty)
                                                 .Select(o => o.USN).ToListAsync();
        }
    }
}
