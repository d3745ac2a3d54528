namespace Infrastructure.Services.Printing
{
    /// <summary>
    /// Printing on macOS (CUPS).
    /// </summary>
    public class MacOSPrintService : CupsPrintService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MacOSPrintService"/> class.
        /// </summary>
        /// <param name="appLocation">Data folder of the program.</param>
        public MacOSPrintService(string appLocation) : base(appLocation)
        {
        }
    }
}
