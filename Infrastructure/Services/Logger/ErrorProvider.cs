using System;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Translation;
using Infrastructure.Models.Payment;

namespace Infrastructure.Services.Logger
{
    /// <summary>
    /// Puts a device error in words for the operator and logs it. The message is the translation of
    /// "msg" + the exception's type name (e.g. msgDailyReportNeededException) where one exists, else
    /// the device's own message.
    /// </summary>
    public class ErrorProvider : IErrorProvider<DeviceErrorDescription>
    {
        private readonly ITranslationService translationService;
        private readonly ILoggerService loggerService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorProvider"/> class.
        /// </summary>
        /// <param name="translationService">Translation service.</param>
        /// <param name="loggerService">Log the errors are written to.</param>
        public ErrorProvider(ITranslationService translationService, ILoggerService loggerService)
        {
            this.translationService = translationService;
            this.loggerService = loggerService;
        }

        /// <summary>
        /// Logs the error and describes it under the title "strError".
        /// </summary>
        public DeviceErrorDescription GetDeviceErrorDescription(object sender, string methodName, Exception error)
        {
            loggerService?.RegisterError(sender, error, methodName);

            string key = "msg" + error?.GetType().Name;
            string message = translationService?.LocalizeInterface(key);
            if (string.IsNullOrEmpty(message) || message == key)
            {
                message = error?.Message ?? string.Empty;
            }

            return new DeviceErrorDescription(translationService?.LocalizeInterface("strError") ?? "Error", message);
        }
    }
}
