namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Internal communication protocols
    /// <para>
    /// Used by <see cref="ESupportedDevices.Scales"/>
    /// </para>
    /// </summary>
    public enum EScalesExchangeProtocols
    {
        /// <summary>
        /// Selects how a scales model frames its requests and responses.
        /// </summary>
        ElicomStandart,
        Massa_K_Protocol2,
        Massa_K_Protocol100Lan,
        CAS_APProtocol,
        CAS_ADProtocol,
        CAS_DBProtocol,
        CAS_CSProtocol,
        CAS_EMProtocol
    }
}
