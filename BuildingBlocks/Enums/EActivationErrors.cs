namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Error code in the licence server's answer (None and NoError are the same code).
    /// </summary>
    public enum EActivationErrors
    {
        None,
        NoError = None,
        DBConnectionError,
        InvalidUserAgent,
        AbsentSerialParam,
        SerialNumberNotFound,
        AbsentLicenseNumberParam,
        LicenseNumberNotFound,
        LicenseDurationError,
        EmptyLicenseKey,
        EmptyKeyParams,
        ActivationError,
        ActivationResponseExceptionError
    }
}
