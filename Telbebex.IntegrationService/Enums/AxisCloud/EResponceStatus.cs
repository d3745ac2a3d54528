namespace Telbebex.IntegrationService.Enums.AxisCloud
{
    /// <summary>
    /// Status for sending to an AxisCloud application.
    /// <para>
    /// Enum.
    /// </para>
    /// </summary>
    public enum EResponceStatus
    {
        /// <summary>
        /// Serialized by name, so the app sees exactly "SUCCESS" or "ERROR".
        /// </summary>
        SUCCESS,

        ERROR
    }
}
