namespace Telbebex.ExchangeDataService.Enums
{
    /// <summary>
    /// Specifies the format in which data is exported.
    /// </summary>
    public enum EExportFormat
    {
        /// <summary>
        /// TXT.
        /// </summary>
        TXT = 0,

        /// <summary>
        /// CSV.
        /// </summary>
        CSV = 1,

        /// <summary>
        /// XML.
        /// </summary>
        XML = 2,
    }
}
