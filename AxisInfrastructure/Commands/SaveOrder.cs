using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AxisInfrastructure.Interfaces;
using AxisInfrastructure.Models;
using BuildingBlocks.Commands;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using Telbebex.CommonLibrary.Enums;

namespace AxisInfrastructure.Commands
{
    /// <summary>
    /// Stores the operation of a payment object: the header with the next account number, the
    /// partner, the payment and the fiscal receipt data, and its storage lines. Each storage line
    /// then gets the id of its stored line (which the order hands on to its domain product, so the
    /// stock records can point at it). On success the request goes on; when nothing was stored the
    /// chain stops with -1.
    /// </summary>
    internal class SaveOrder : AbstractStage
    {
        private readonly EOperTypes operType;
        private readonly IOperationHeaderRepository operationHeaderRepository;
        private readonly ILoggerService loggerService;

        public SaveOrder(EOperTypes operType, IOperationHeaderRepository operationHeaderRepository, ILoggerService loggerService)
        {
            this.operType = operType;
            this.operationHeaderRepository = operationHeaderRepository;
            this.loggerService = loggerService;
        }

        public override async Task<object?> Invoke(object? request)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request is not IPaymentObject paymentObject)
            {
                throw new InvalidCastException("Function parameter is not IPaymentObject!");
            }

            long acct = await operationHeaderRepository.GetNextAcctAsync();
            IList<IBaseOperationDetails> lines = paymentObject.StorageList ?? paymentObject.OrderList;
            IFiscalResult fiscal = paymentObject.FiscalResult;
            OperationHeaderModel header = new()
            {
                OperType = operType,
                Acct = acct,
                Date = DateTime.Now,
                Partner = paymentObject.Customer,
                PaymentType = paymentObject.PaymentType,
                Amount = paymentObject.OrderList?.Sum(l => l.Amount) ?? 0M,
                USN = fiscal is null ? string.Empty : paymentObject.USN,
                ReceiptNumber = (long)(fiscal?.ReceiptNumber ?? 0),
                FiscalMemoryNumber = fiscal?.FiscalMemoryNumber ?? string.Empty,
                FiscalDeviceSerialNumber = fiscal?.FiscalNumber ?? string.Empty,
                Note = string.Empty,
                Details = lines
            };

            int id = await operationHeaderRepository.AddOperationAsync(header);
            if (id <= 0)
            {
                loggerService.RegisterError(this, $"The operation (account {acct}) was not stored.", nameof(Invoke));
                return -1;
            }

            paymentObject.SetAcct(acct);
            IBaseOperationHeader stored = await operationHeaderRepository.GetOperationByIdAsync(id);
            List<IBaseOperationDetails> storedLines = stored?.Details?.OrderBy(d => d.Id).ToList() ?? new();
            for (int i = 0; i < lines.Count && i < storedLines.Count; i++)
            {
                if (lines[i] is StorageItemModel storageItem)
                {
                    storageItem.UpdateId(storedLines[i].Id);
                }
            }

            return await base.Invoke(paymentObject);
        }
    }
}
