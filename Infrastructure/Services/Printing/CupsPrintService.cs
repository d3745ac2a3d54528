using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Services.Printing
{
    /// <summary>
    /// Printing through CUPS (Linux and macOS): printers from "lpstat -e", jobs with "lp" run in the
    /// program's data folder.
    /// </summary>
    public abstract class CupsPrintService : AbstractPrintService
    {
        private readonly string appLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CupsPrintService"/> class.
        /// </summary>
        /// <param name="appLocation">Data folder of the program.</param>
        protected CupsPrintService(string appLocation)
        {
            this.appLocation = appLocation;
        }

        /// <summary>
        /// Names of the printers CUPS accepts jobs for; none when CUPS is missing.
        /// </summary>
        public override IList<string> GetPrinters()
        {
            var (exitCode, output) = RunCommand("lpstat", new[] { "-e" }, appLocation);
            return exitCode == 0 ? output.Where(l => l.Length > 0).Distinct().ToList() : new List<string>();
        }

        /// <summary>
        /// "lp [-d printer] -n copies file"; true when lp accepted the job.
        /// </summary>
        protected override bool Print(string pdfFilePath, string printerName, int copies)
        {
            var arguments = new List<string>();
            if (!string.IsNullOrWhiteSpace(printerName))
            {
                arguments.Add("-d");
                arguments.Add(printerName);
            }

            arguments.AddRange(new[] { "-n", copies.ToString(), "--", pdfFilePath });
            return RunCommand("lp", arguments, appLocation).ExitCode == 0;
        }
    }
}
