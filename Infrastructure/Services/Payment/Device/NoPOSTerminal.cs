using System.Threading.Tasks;
using BuildingBlocks.Services.Payment;
using Infrastructure.Models.Payment;

namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// Used when no card terminal is set up: the card is taken outside the program, so every
    /// payment succeeds without transaction data and the end of day does nothing.
    /// </summary>
    public class NoPOSTerminal : IPOSTerminalDevice
    {
        public bool POSTerminalIsInitialized => false;

        public Task<IPOSTerminalResult> PayAsync(decimal amount)
        {
            return Task.FromResult<IPOSTerminalResult>(new POSTerminalResultModel { IsSucceed = true });
        }

        public Task<IPOSTerminalResult> EndDayAsync()
        {
            return Task.FromResult<IPOSTerminalResult>(new POSTerminalResultModel { IsSucceed = true });
        }
    }
}
