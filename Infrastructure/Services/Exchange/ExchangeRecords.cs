using System;
using System.Collections.Generic;
using System.Linq;
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Exchange
{
    /// <summary>
    /// Records handed to the repositories by the exchange and cloud services: an operation with its
    /// lines, an item, a partner, a group and an export record. Only the fields the repositories read
    /// are filled.
    /// </summary>
    internal sealed class OperationRecord : IBaseOperationHeader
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
        public IList<IBaseOperationDetails> Details { get; } = new List<IBaseOperationDetails>();

        /// <summary>
        /// Adds a line: the price is per unit with VAT, the discount in percent; the VAT per unit
        /// and the amount follow from them and the item's VAT rate.
        /// </summary>
        public void AddLine(IBaseItem item, decimal qty, decimal price, decimal discount, EOperationSigns sign, string note = "")
        {
            decimal rate = item?.VATGroup?.Value ?? 0m;
            decimal amount = Math.Round(qty * price * (100m - discount) / 100m, 2);
            Details.Add(new OperationLineRecord
            {
                Item = item,
                Qty = qty,
                Sign = sign,
                Price = price,
                BalancePrice = price,
                VAT = price * rate / (100m + rate),
                BalanceVAT = price * rate / (100m + rate),
                Discount = discount,
                Amount = amount,
                Note = note ?? string.Empty
            });
            Amount = Details.Sum(d => d.Amount);
        }
    }

    /// <summary>
    /// A line of an <see cref="OperationRecord"/>.
    /// </summary>
    internal sealed class OperationLineRecord : IBaseOperationDetails
    {
        public int Id { get; set; }
        public IBaseItem Item { get; set; }
        public decimal Qty { get; set; }
        public EOperationSigns Sign { get; set; }
        public decimal BalancePrice { get; set; }
        public decimal Price { get; set; }
        public decimal BalanceVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal Discount { get; set; }
        public decimal Amount { get; set; }
        public string Note { get; set; }
    }

    /// <summary>
    /// An item to add.
    /// </summary>
    internal sealed class ItemRecord : IBaseItem
    {
        public int Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Barcode { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Measure { get; set; } = string.Empty;
        public IEnumerable<IBaseItemCode> Codes { get; set; } = Enumerable.Empty<IBaseItemCode>();
        public IBaseGroup Group { get; set; }
        public IBaseVATGroup VATGroup { get; set; }
    }

    /// <summary>
    /// An additional code of an <see cref="ItemRecord"/>.
    /// </summary>
    internal sealed class ItemCodeRecord : IBaseItemCode
    {
        public int Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Measure { get; set; } = string.Empty;
        public double Multiplier { get; set; } = 1;
    }

    /// <summary>
    /// A partner to add.
    /// </summary>
    internal sealed class PartnerRecord : IBasePartner
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Principal { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string TaxNumber { get; set; } = string.Empty;
        public string VATNumber { get; set; } = string.Empty;
        public string BankName { get; set; } = string.Empty;
        public string BankBIC { get; set; } = string.Empty;
        public string IBAN { get; set; } = string.Empty;
        public string DiscountCard { get; set; } = string.Empty;
        public IBaseGroup Group { get; set; }
    }

    /// <summary>
    /// An items or partners group to add.
    /// </summary>
    internal sealed class GroupRecord : IBaseGroup
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Path { get; set; } = string.Empty;
        public double Discount { get; set; }
    }

    /// <summary>
    /// A record of an exchange (an export, or an operation received from the phone application).
    /// </summary>
    internal sealed class ExchangeRecord : IBaseExchange
    {
        public int Id { get; set; }
        public int ExchangeType { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public long AcctFrom { get; set; }
        public long AcctTo { get; set; }
        public string AppName { get; set; } = string.Empty;
        public string AppKey { get; set; } = string.Empty;
    }
}
