using System.Collections.Generic;
using System.Threading.Tasks;

namespace BuildingBlocks.Services.Printing
{
    /// <summary>
    /// Prints documents on the system printers.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Names of the system printers.
        /// </summary>
        IList<string> GetPrinters();

        /// <summary>
        /// Sends a PDF file to a system printer (the default printer when no name is given); false
        /// when the system refused the job.
        /// </summary>
        Task<bool> PrintAsync(string pdfFilePath, string printerName, int copies);
    }
}
