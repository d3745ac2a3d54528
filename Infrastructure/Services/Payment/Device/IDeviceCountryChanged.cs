namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// A device settings page whose lists depend on the country (manufacturers, models).
    /// </summary>
    public interface IDeviceCountryChanged
    {
    }
}
