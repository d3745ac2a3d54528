// Stands in for the exceptions of the printer driver library.
using System;

namespace PrinterService.Models.Exceptions
{
    /// <summary>
    /// The device refused the command.
    /// </summary>
    public class CommandCanNotBeExcutedException : Exception
    {
        public CommandCanNotBeExcutedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The device waits for the operator (e.g. paper out, Z report due).
    /// </summary>
    public class UserInterventionRequiredException : Exception
    {
        public UserInterventionRequiredException(string message) : base(message)
        {
        }
    }
}
