using System.Linq;
using System.Threading.Tasks;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Xunit;

namespace Telbebex.DeviceService.Tests
{
    /// <summary>
    /// POSTerminalService on the stand-in card terminal.
    /// </summary>
    [Collection("Stand-in devices")]
    public class POSTerminalServiceTests : StandInDeviceTests
    {
        [Fact]
        public async Task Pay_TakesTheAmountAndEndOfDayReportsIt()
        {
            // Instance returns the service itself, not a status, so a failed creation shows up as
            // null.
            POSTerminalService terminal = POSTerminalService.Instance(new DeviceTestSettings { Manufacturer = "StandIn", ModelType = "StandIn" }, ECountries.Bulgaria);
            Assert.NotNull(terminal);

            POSTerminalExecutionResult payment = await terminal.PayAsync(12.34m);
            POSTerminalExecutionResult refused = terminal.Pay(0m);
            POSTerminalExecutionResult endOfDay = await terminal.EndDayPOSTerminalAsync();

            Assert.Null(payment.ResultException);
            Assert.True(payment.LastTransactionData.IsSucceed);
            Assert.Equal(12.34m, payment.LastPrintData.Amount);
            Assert.Equal(EDeviceErrors.CommandCanNotBeExecuted, Assert.IsType<DeviceException>(refused.ResultException).Error);
            // The refused zero payment is not recorded; the report holds only the 12.34 payment's
            // transaction.
            Assert.Equal(payment.LastTransactionData, Assert.Single(endOfDay.TransactionsList));
            // After end of day, GetAllTransactions finds nothing left.
            Assert.Empty(terminal.GetAllTransactions().TransactionsList);
        }
    }
}
