namespace Telbebex.IntegrationService.Enums.AxisCloud
{
    /// <summary>
    /// Status of the service.
    /// <para>
    /// Enum.
    /// </para>
    /// </summary>
    public enum EServiceStatus
    {
        Run,

        Error,

        Stop
    }
}
