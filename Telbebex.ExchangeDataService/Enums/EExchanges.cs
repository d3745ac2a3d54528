namespace Telbebex.ExchangeDataService.Enums
{
    /// <summary>
    /// Specifies available exchange types.
    /// </summary>
    public enum EExchanges
    {
        /// <summary>
        /// Export to DeltaPro.
        /// </summary>
        ExportToDeltaPro = 0,

        /// <summary>
        /// Export to NAP.
        /// </summary>
        ExportToNAP = 1,

        /// <summary>
        /// Import from SomeApp.
        /// </summary>
        ImportFromSomeApp = 2,

        /// <summary>
        /// Export to SomeApp.
        /// </summary>
        ExportToSomeApp = 3,

        /// <summary>
        /// Import from WarehouseSkladPro.
        /// </summary>
        ImportFromWarehouseSkladPro = 4,

        /// <summary>
        /// Export to WarehouseSkladPro.
        /// </summary>
        ExportToWarehouseSkladPro = 5,

        /// <summary>
        /// Import from AxisCloud.
        /// </summary>
        ImportFromAxisCloud = 6,

        /// <summary>
        /// Names the callers (002, 004) use for the exchanges above.
        /// </summary>
        Telbebex = ExportToDeltaPro,
        NAP = ExportToNAP,
        OtherApp = ExportToSomeApp,
        MIDeltaPro = ImportFromSomeApp,
        SkladPro = ImportFromWarehouseSkladPro,
        EDelta = ExportToWarehouseSkladPro,

        /// <summary>
        /// Electronic invoice data (ESF); the NAP tax-number rule covers it, no exchange here serves it.
        /// </summary>
        ESF = 7,
    }
}
