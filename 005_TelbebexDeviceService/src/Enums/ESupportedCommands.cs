namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Supported commands
    /// </summary>
    public enum ESupportedCommands
    {
        /// <summary>
        /// Identifies the failed operation carried by command exceptions.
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
        GetWeight
    }
}
