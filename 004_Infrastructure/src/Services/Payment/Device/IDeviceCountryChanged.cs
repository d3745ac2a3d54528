using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.Payment.Device
{
    /// <summary>
    /// A device settings page whose lists depend on the country (manufacturers, models).
    /// </summary>
    public interface IDeviceCountryChanged
    {
        /// <summary>Reloads the country-dependent lists for <paramref name="newCountry"/>.</summary>
        void OnDeviceCountryChanged(ECountries newCountry);
    }
}
