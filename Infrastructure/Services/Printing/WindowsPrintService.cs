using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Services.Printing
{
    /// <summary>
    /// Printing on Windows through PowerShell: printers from Win32_Printer, jobs with the "PrintTo"
    /// verb of the program registered for PDF files.
    /// </summary>
    public class WindowsPrintService : AbstractPrintService
    {
        /// <summary>
        /// Names of the installed printers; none when PowerShell can't list them.
        /// </summary>
        public override IList<string> GetPrinters()
        {
            var (exitCode, output) = RunCommand("powershell", new[] { "-NoProfile", "-NonInteractive", "-Command",
                "Get-CimInstance Win32_Printer | Select-Object -ExpandProperty Name" });
            return exitCode == 0 ? output.Where(l => l.Length > 0).ToList() : new List<string>();
        }

        /// <summary>
        /// Starts the "PrintTo" (or, without a printer name, "Print") verb once per copy; true when
        /// every job was handed over.
        /// </summary>
        protected override bool Print(string pdfFilePath, string printerName, int copies)
        {
            string file = Quote(pdfFilePath);
            string command = string.IsNullOrWhiteSpace(printerName)
                ? $"Start-Process -FilePath {file} -Verb Print -Wait"
                : $"Start-Process -FilePath {file} -Verb PrintTo -ArgumentList {Quote("\"" + printerName + "\"")} -Wait";

            for (int copy = 0; copy < copies; copy++)
            {
                if (RunCommand("powershell", new[] { "-NoProfile", "-NonInteractive", "-Command", command }).ExitCode != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A PowerShell single-quoted string.
        /// </summary>
        private static string Quote(string value) => "'" + value.Replace("'", "''") + "'";
    }
}
