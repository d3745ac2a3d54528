using System;
using System.Collections.Generic;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// An operation (document header) to be stored: type, number, date, partner, payment, fiscal
    /// receipt data and its lines.
    /// </summary>
    public class OperationHeaderModel : IBaseOperationHeader
    {
        public int Id { get; set; }
        public EOperTypes OperType { get; set; }
        public long Acct { get; set; }
        public DateTime Date { get; set; }
        public IBasePartner Partner { get; set; }
        public EPaymentTypes PaymentType { get; set; }
        public decimal Amount { get; set; }
        public string USN { get; set; }
        public long ReceiptNumber { get; set; }
        public string FiscalMemoryNumber { get; set; }
        public string FiscalDeviceSerialNumber { get; set; }
        public string Note { get; set; }
        public IList<IBaseOperationDetails> Details { get; set; } = new List<IBaseOperationDetails>();
    }
}
