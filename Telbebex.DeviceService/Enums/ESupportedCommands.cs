/*
 * Names the commands a device can be asked to run; CommandException subclasses record one, and
 * NotAutoCommandException and UnsupportedCommandException put its name into their messages.
 */
namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Supported commands
    /// </summary>
    public enum ESupportedCommands
    {
        /// <summary>
        /// Values start at 0 in declaration order, so CreateDeviceInstance is 0 and is the value of
        /// any unset field of this type.
        /// </summary>
        CreateDeviceInstance,
        Pay,
        GetLastTransaction,
        GetAllTransactions,
        PrintTransactionData,
        GetSerialNumber,
        GetMemoryNumber,
        PrintFiscalReceipt,
        PrintNonFiscalReceipt,
        PrintReturnReceipt,
        PrintDuplicateReceipt,
        DepositCash,
        WithdrawCash,
        PrintZReport,
        PrintXReport,
        PrintCurrentMonthReport,
        PrintPreviousMonthReport,
        PrintCurrentYearReport,
        PrintPreviousYearReport,
        GetWeight,

        // Names the infrastructure layer uses for the same commands.
        PAYMENT_BY_CARD = Pay,
        /// <summary>
        /// The uppercase members share the underlying values of their counterparts and compare
        /// equal to them; since two names share each value, ToString on such a value may give
        /// either name, which affects message text built from it.
        /// </summary>
        TRANSACTION_DATA_PRINTING = PrintTransactionData,
        FISCAL_RECEIPT_PRINTING = PrintFiscalReceipt,
        NON_FISCAL_RECEIPT_PRINTING = PrintNonFiscalReceipt,
        REFUND_RECEIPT_PRINTING = PrintReturnReceipt,
        DUPLICATE_RECEIPT_PRINTING = PrintDuplicateReceipt,
        CASH_MANIPULATIONS_PUT_MONEY = DepositCash,
        CASH_MANIPULATIONS_INKASSO = WithdrawCash,
        Z_REPORT = PrintZReport,
        X_REPORT = PrintXReport,
        REPORT_FOR_THE_CURRENT_MONTH = PrintCurrentMonthReport,
        REPORT_FOR_THE_PREVIOUS_MONTH = PrintPreviousMonthReport,
        REPORT_FOR_THE_CURRENT_YEAR = PrintCurrentYearReport,
        REPORT_FOR_THE_PREVIOUS_YEAR = PrintPreviousYearReport
    }
}
