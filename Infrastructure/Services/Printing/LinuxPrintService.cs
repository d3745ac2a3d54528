namespace Infrastructure.Services.Printing
{
    /// <summary>
    /// Printing on Linux (CUPS).
    /// </summary>
    public class LinuxPrintService : CupsPrintService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinuxPrintService"/> class.
        /// </summary>
        /// <param name="appLocation">Data folder of the program.</param>
        public LinuxPrintService(string appLocation) : base(appLocation)
        {
        }
    }
}
