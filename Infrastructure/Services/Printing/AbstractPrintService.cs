using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Services.Printing;

namespace Infrastructure.Services.Printing
{
    /// <summary>
    /// Printing through the commands of the operating system; a derived service names the commands.
    /// </summary>
    public abstract class AbstractPrintService : IPrintService
    {
        /// <summary>
        /// Longest wait for a print command.
        /// </summary>
        private static readonly TimeSpan commandTimeout = TimeSpan.FromSeconds(30);

        /// <inheritdoc/>
        public abstract IList<string> GetPrinters();

        /// <summary>
        /// Checks the file and the number of copies (at least one) and runs the print command of the
        /// system; false when the file is missing or the command fails.
        /// </summary>
        public async Task<bool> PrintAsync(string pdfFilePath, string printerName, int copies)
        {
            if (string.IsNullOrEmpty(pdfFilePath) || !File.Exists(pdfFilePath))
            {
                return false;
            }

            return await Task.Run(() => Print(Path.GetFullPath(pdfFilePath), printerName, Math.Max(copies, 1)));
        }

        /// <summary>
        /// Runs the print command for an existing file.
        /// </summary>
        protected abstract bool Print(string pdfFilePath, string printerName, int copies);

        /// <summary>
        /// Runs a command and gives its exit code and the lines it wrote; -1 and no lines when it
        /// can't be started or doesn't end in time.
        /// </summary>
        protected static (int ExitCode, IList<string> Output) RunCommand(string fileName, IEnumerable<string> arguments, string workingDirectory = null)
        {
            var startInfo = new ProcessStartInfo(fileName)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            if (!string.IsNullOrEmpty(workingDirectory) && Directory.Exists(workingDirectory))
            {
                startInfo.WorkingDirectory = workingDirectory;
            }

            foreach (string argument in arguments)
            {
                startInfo.ArgumentList.Add(argument);
            }

            try
            {
                using Process process = Process.Start(startInfo);
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> errors = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(commandTimeout))
                {
                    process.Kill(true);
                    return (-1, new List<string>());
                }

                Task.WaitAll(output, errors);
                return (process.ExitCode, output.Result.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList());
            }
            catch (Exception ex) when (ex is Win32Exception or InvalidOperationException)
            {
                return (-1, new List<string>());
            }
        }
    }
}
