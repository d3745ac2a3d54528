// Stands in for the enums of the card-terminal driver library: terminal types and makers.
namespace PinPadService.Enums
{
    /// <summary>
    /// Card terminal types.
    /// </summary>
    public enum SupportedPinPadsEnum
    {
        Unknown = 0,
        BORICA,
        UPT,
        UPTTPAY,
        UPTSOFIA,
        UPT40,
        /// <summary>Stand-in terminal that approves every payment.</summary>
        StandIn
    }

    /// <summary>
    /// Makers of card terminals.
    /// </summary>
    public enum SupportedPinPadManufacturers
    {
        Unknown = 0,
        /// <summary>The stand-in terminal.</summary>
        StandIn
    }
}
