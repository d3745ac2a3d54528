using System.Collections.Generic;
using Telbebex.CommonLibrary.Enums;

namespace Telbebex.DeviceService.Models
{
    /// <summary>
    /// A sale to print: the company, the lines and the payment.
    /// </summary>
    public class ReceiptModel
    {
        /// <summary>Company name.</summary>
        public string CompanyName { get; set; }

        /// <summary>Company address.</summary>
        public string CompanyFullAddress { get; set; }

        /// <summary>Company tax number.</summary>
        public string CompanyTaxNumber { get; set; }

        /// <summary>Name of the shop.</summary>
        public string TradeObjectName { get; set; }

        /// <summary>Amount the customer handed over.</summary>
        public decimal ReceivedAmount { get; set; }

        /// <summary>Change given back.</summary>
        public decimal OddMoney { get; set; }

        /// <summary>Receipt lines.</summary>
        public IEnumerable<SaleProductModel> Items { get; set; }

        /// <summary>How the customer paid.</summary>
        public EPaymentTypes PaymentType { get; set; }
    }
}
