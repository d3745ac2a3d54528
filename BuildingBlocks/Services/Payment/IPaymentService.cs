using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Settings;
using Infrastructure.Services.Payment.Device;

namespace BuildingBlocks.Services.Payment
{
    /// <summary>
    /// Payments through the fiscal device and the card terminal.
    /// </summary>
    public interface IPaymentService
    {
        /// <summary>
        /// Raised when a device was initialized or lost.
        /// </summary>
        event Action<EDevices, bool> DeviceInitializedStateChanged;

        /// <summary>
        /// Whether the fiscal device is initialized.
        /// </summary>
        bool FiscalDeviceInitialized { get; }

        /// <summary>
        /// Whether the card terminal is initialized.
        /// </summary>
        bool POSTerminalInitialized { get; }

        /// <summary>
        /// Number of the next receipt (unique sale number).
        /// </summary>
        string ReceiptNumber { get; }

        /// <summary>
        /// Serial number of the fiscal device.
        /// </summary>
        string FiscalPrinterSerialNumber { get; }

        /// <summary>
        /// Sets the operator code used on the fiscal device.
        /// </summary>
        void SetOperatorCode(string operatorCode);

        /// <summary>
        /// (Re)opens the fiscal device and the card terminal the settings name.
        /// </summary>
        Task InitializeDevicesAsync();

        /// <summary>
        /// Prints the daily Z report.
        /// </summary>
        Task<IFiscalResult> PrintDailyReportZAsync();

        /// <summary>
        /// Prints the daily X report.
        /// </summary>
        Task<IFiscalResult> PrintDailyReportXAsync();

        /// <summary>
        /// Prints a duplicate of the last receipt.
        /// </summary>
        Task<IFiscalResult> PrintDuplicateAsync();

        /// <summary>
        /// Prints the report of the current month.
        /// </summary>
        Task<IFiscalResult> PrintCurrentMonthReportAsync();

        /// <summary>
        /// Prints the report of the previous month.
        /// </summary>
        Task<IFiscalResult> PrintPreviousMonthReportAsync();

        /// <summary>
        /// Puts cash into the drawer.
        /// </summary>
        Task<IFiscalResult> DepositeCashAsync(double amount);

        /// <summary>
        /// Takes cash out of the drawer.
        /// </summary>
        Task<IFiscalResult> WithdrawCashAsync(double amount);

        /// <summary>
        /// Closes the day on the card terminal.
        /// </summary>
        Task<IPOSTerminalResult> EndDayPOSTerminalAsync();

        /// <summary>
        /// Prints a refund receipt for a sale.
        /// </summary>
        Task<IFiscalResult> PrintRefundReceiptAsync(IList<IBaseOperationDetails> orderList, string fiscalSerialNumber, string fiscalMemoryNumber,
                                                    string operatorNumber, ulong receiptNumber, DateTime receiptDate, ERefundReasons refundReason);

        /// <summary>
        /// Whether the given terminal settings differ from the terminal in use.
        /// </summary>
        bool POSTerminalSettingsChanged(IDeviceExtendedSettings settings);

        /// <summary>
        /// Replaces the card terminal in use.
        /// </summary>
        void SetPOSTerminal(IPOSTerminalDevice posTerminal);

        /// <summary>Takes a card payment of <paramref name="amount"/> on the POS terminal.</summary>
        Task<IPOSTerminalResult> PayByCardAsync(decimal amount);

        /// <summary>Prints the slip of a card transaction on the fiscal device.</summary>
        Task<IFiscalResult> PrintTransactionDataAsync(IPOSTerminalResult transactionData);

        /// <summary>Prints the fiscal receipt of a sale.</summary>
        Task<IFiscalResult> PrintReceiptAsync(IList<IBaseOperationDetails> orderList, Telbebex.CommonLibrary.Enums.EPaymentTypes paymentType, decimal receivedAmount);
    }
}
