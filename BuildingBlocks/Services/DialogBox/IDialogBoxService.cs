using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Enums;

namespace BuildingBlocks.Services.DialogBox
{
    /// <summary>
    /// Message boxes and file dialogs.
    /// </summary>
    public interface IDialogBoxService
    {
        /// <summary>
        /// Message with an OK button.
        /// </summary>
        Task<EDialogBoxResults> ShowOkDialogAsync(string message, string header, EDialogBoxIcons dialogBoxIcon);

        /// <summary>
        /// Question with Yes and No buttons.
        /// </summary>
        Task<EDialogBoxResults> ShowYesNoDialogAsync(string message, string header);

        /// <summary>
        /// Question with Cancel and Retry buttons.
        /// </summary>
        Task<EDialogBoxResults> ShowCancelRetryDialogAsync(string message, string header);

        /// <summary>
        /// Question with Abort, Retry and Ignore buttons.
        /// </summary>
        Task<EDialogBoxResults> ShowAbortRetryIgnoreDialogAsync(string message, string header);

        /// <summary>
        /// Asks for the exchange rate of the given currencies.
        /// </summary>
        Task<(EDialogBoxResults result, decimal rate)> ShowCurrencyRateDialogAsync(string exchangeableCurrencies);

        /// <summary>
        /// Path chosen to save a file, or null.
        /// </summary>
        Task<string?> ShowSaveFileDialogAsync(IList<IFileFilter>? fileDialogFilter);

        /// <summary>
        /// Paths of the files chosen to open, or null.
        /// </summary>
        Task<string[]?> ShowOpenFileDialogAsync(IList<IFileFilter>? fileDialogFilter, bool allowMulty = false);
    }
}
