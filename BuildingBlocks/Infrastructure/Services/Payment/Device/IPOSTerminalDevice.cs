namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// A card (POS) terminal the payment service works with: a real one or none. Lives here
    /// because <see cref="BuildingBlocks.Services.Payment.IPaymentService"/> names it.
    /// </summary>
    public interface IPOSTerminalDevice
    {
        /// <summary>
        /// Whether the terminal is initialized.
        /// </summary>
        bool POSTerminalIsInitialized { get; }

        /// <summary>Takes a card payment of <paramref name="amount"/>.</summary>
        System.Threading.Tasks.Task<BuildingBlocks.Services.Payment.IPOSTerminalResult> PayAsync(decimal amount);

        /// <summary>Closes the terminal's day.</summary>
        System.Threading.Tasks.Task<BuildingBlocks.Services.Payment.IPOSTerminalResult> EndDayAsync();
    }
}
