// Stands in for the country enum of the device-common library: the countries device drivers are set up for.
namespace Common.Enums
{
    /// <summary>
    /// Countries a device can work for.
    /// </summary>
    public enum SupportedCountriesEnum
    {
        Bulgaria,
        Russia,
        Romania,
        Ukraine,
        Moldova,
        Armenia,
        Greece,
        Uzbekistan,
        Thailand,
        Vietnam,
        EU,
        Kazakhstan,
        Kyrgyzstan,
        RSA
    }
}
