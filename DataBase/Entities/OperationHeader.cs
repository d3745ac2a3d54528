/*
 * An operation row that owns its lines. Deleting it cascades to its lines and its documents. Its
 * partner can not be deleted while operations refer to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Entities
{
    /// <summary>
    /// An operation row with its partner and lines.
    /// </summary>
    public class OperationHeader : IBaseOperationHeader
    {
        public int Id { get; set; }
        public EOperTypes OperType { get; set; }
        public long Acct { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Nullable, so an operation may have no partner.
        /// </summary>
        public int? PartnerId { get; set; }
        public Partner Partner { get; set; }

        public EPaymentTypes PaymentType { get; set; }
        public decimal Amount { get; set; }
        public string? USN { get; set; }
        public long ReceiptNumber { get; set; }
        public string? FiscalMemoryNumber { get; set; }
        public string? FiscalDeviceSerialNumber { get; set; }
        public string? Note { get; set; }

        public List<OperationDetails> Details { get; set; } = new();

        IBasePartner IBaseOperationHeader.Partner => Partner;
        /// <summary>
        /// Builds a new list, ordered by Id ascending, on each access; the interface gives lines in
        /// a stable order, and changes to the returned list never reach Details.
        /// </summary>
        IList<IBaseOperationDetails> IBaseOperationHeader.Details => Details.OrderBy(d => d.Id).Cast<IBaseOperationDetails>().ToList();
    }
}
