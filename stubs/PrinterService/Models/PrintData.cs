// Stands in for the receipt-data models of the printer driver library.
using System;
using System.Collections.Generic;
using Common.Enums;
using PrinterService.Enums;
using PrinterService.Helpers;

namespace PrinterService.Models
{
    /// <summary>
    /// Everything a receipt prints.
    /// </summary>
    public class PrintData<T>
    {
        public ulong OperationNumber { get; set; }
        public string UserNumber { get; set; }
        public string UserPassword { get; set; }
        public string UserCode { get; set; }
        public string PublisherName { get; set; }
        public string PublisherAddress { get; set; }
        public string PublisherTaxNumber { get; set; }
        public string PublisherObjectName { get; set; }
        public DateTime PrintDate { get; set; }
        public decimal Payments { get; set; }
        public decimal Change { get; set; }
        public List<T> Items { get; set; } = new List<T>();
        public List<TotalPrintHelper> TotalAmounts { get; set; } = new List<TotalPrintHelper>();
        public string TypeOfPayment { get; set; }
        public DateTime DocumentDateTime { get; set; }
        public string VerificationUrl { get; set; }
        public string DeviceSerialNuber { get; set; }
        public ulong ReciptSerialNuber { get; set; }
        public string FiscalMemoryNumber { get; set; }
    }

    /// <summary>
    /// Receipt data of a non-fiscal receipt.
    /// </summary>
    public class ExtendedPrintData<T> : PrintData<T>
    {
        public ExtendedPrintData()
        {
        }
    }

    /// <summary>
    /// Receipt data of a refund: the original sale and the reason.
    /// </summary>
    public class RefundData<T> : PrintData<T>
    {
        public RefundData(SupportedCountriesEnum country)
        {
            Country = country;
        }

        /// <summary>Country whose refund rules apply.</summary>
        public SupportedCountriesEnum Country { get; }

        /// <summary>Serial number of the device that printed the sale.</summary>
        public string SerialDeviceNumber { get; set; }

        /// <summary>Full number of the sale (device-operator-sale).</summary>
        public string UnicOperationNumber { get; set; }

        public RefundReasonEnum Reason { get; set; }

        /// <summary>Date of the sale receipt.</summary>
        public DateTime ReceiptDate { get; set; }

        /// <summary>Number of the sale receipt.</summary>
        public string ReceiptNumber { get; set; }
    }
}
