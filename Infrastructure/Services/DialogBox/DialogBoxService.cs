/*
 * Shows modal message boxes, a currency-rate prompt and native file and folder pickers for an
 * Avalonia desktop app, and turns their outcomes into the application's own result types. Message
 * boxes are built fresh on every read of the DialogBox or CurrencyRateBox property, with captions
 * localized through the translation service, so no dialog state carries over between calls. The
 * pickers take the storage provider from the current desktop lifetime's main window and map
 * IFileFilter entries to Avalonia file types. They return local file-system paths, or null or an
 * empty string when nothing usable is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Translation;
using AvaloniaControls11.Controls.MessageBox;
using AvaloniaControls11.Controls.MessageBox.Enums;
using AvaloniaControls11.Controls.MessageBox.Models;
using AvaloniaControls11.Services.MainWindow;
using Infrastructure.Extensions;

namespace Infrastructure.Services.DialogBox
{
    public class DialogBoxService : IDialogBoxService
    {
        #region variables
        private readonly ITranslationService translationService;
        private readonly IMainWindowProvider mainWindowProvider;
        private readonly EMessageBoxStyles messageBoxStyle;
        #endregion

        #region constructors
        public DialogBoxService(ITranslationService translationService,
                                EMessageBoxStyles messageBoxStyle,
                                IMainWindowProvider mainWindowProvider)
        {
            this.translationService = translationService;
            this.mainWindowProvider = mainWindowProvider;
            this.messageBoxStyle = messageBoxStyle;
        }
        #endregion

        #region properties
        /// <summary>
        /// Throws instead of returning null when the provider has no window, so callers can use the
        /// result without a null check.
        /// </summary>
        private Avalonia.Controls.Window MainWindow
        {
            get
            {
                var window = mainWindowProvider.GetMainWindow();
                return window ?? throw new Exception("Application window is not shown!");
            }
        }

        private AvaloniaControls11.Controls.MessageBox.DialogBox DialogBox
        {
            get
            {
                // A new DialogBox is created on each property read, so each Show call works with
                // its own instance.
                var dialogBox = new AvaloniaControls11.Controls.MessageBox.DialogBox(messageBoxStyle, mainWindowProvider)
                {
                    ControlBox = false
                };

                // Localize buttons
                if (dialogBox.DataContext is DialogBoxModel model)
                {
                    // Captions are replaced only when the DataContext is a DialogBoxModel;
                    // otherwise this step is skipped.
                    model.YesContent = translationService.LocalizeInterface("strYes");
                    model.NoContent = translationService.LocalizeInterface("strNo");
                    model.AbortContent = translationService.LocalizeInterface("strAbort");
                    model.IgnoreContent = translationService.LocalizeInterface("strIgnore");
                    model.CancelContent = translationService.LocalizeInterface("strCancel");
                    model.RetryContent = translationService.LocalizeInterface("strRetry");
                }

                return dialogBox;
            }
        }

        private CurrencyRateBox CurrencyRateBox
        {
            get
            {
                // Built per access like DialogBox, so the ExchangeableCurrencies set by one caller
                // never reaches a later dialog.
                var messageBox = new CurrencyRateBox(mainWindowProvider)
                {
                    HeaderContent = translationService.LocalizeInterface("strAttention"),
                    MessageContent = translationService.LocalizeInterface("msgImportAppCurrencyAndImportCurrencyAreDifferent"),
                    ButtonCancelContent = translationService.LocalizeInterface("strCancel")
                };
                
                return messageBox;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Only the OK dialog takes its icon from the caller. The other variants fix it: Warning
        /// for Yes/No and Question for the rest.
        /// </summary>
        public Task<EDialogBoxResults> ShowOkDialogAsync(string message, string header, EDialogBoxIcons dialogBoxIcon)
            => DialogBox.ShowDialog(message, header, dialogBoxIcon.Convert(), EButtons.Ok).Convert();

        public Task<EDialogBoxResults> ShowYesNoDialogAsync(string message, string header)
            => DialogBox.ShowDialog(message, header, EButtonIcons.Warning, EButtons.YesNo).Convert();

        public Task<EDialogBoxResults> ShowYesNoCancelDialogAsync(string message, string header)
            => DialogBox.ShowDialog(message, header, EButtonIcons.Question, EButtons.YesNoCancel).Convert();

        public Task<EDialogBoxResults> ShowCancelRetryDialogAsync(string message, string header)
            => DialogBox.ShowDialog(message, header, EButtonIcons.Question, EButtons.CancelRetry).Convert();

        public Task<EDialogBoxResults> ShowAbortRetryIgnoreDialogAsync(string message, string header)
            => DialogBox.ShowDialog(message, header, EButtonIcons.Question, EButtons.AbortRetryIgnore).Convert();

        public async Task<(EDialogBoxResults result, decimal rate)> ShowCurrencyRateDialogAsync(string exchangeableCurrencies)
        {
            var dialogBox = CurrencyRateBox;
            dialogBox.ExchangeableCurrencies = exchangeableCurrencies;

            // The dialog yields its own result plus the entered rate. Convert maps the result to
            // EDialogBoxResults, and the rate is passed through unchanged.
            var (result, rate) = await dialogBox.ShowDialog();
            return await Task.Run(() => (result.Convert(), rate));
        }
        public async Task<string?> ShowSaveFileDialogAsync(IList<IFileFilter>? fileDialogFilter)
        {
            // Requires a classic desktop lifetime whose main window has a StorageProvider;
            // otherwise a NullReferenceException is thrown before any picker opens.
            if (Avalonia.Application.Current?.ApplicationLifetime is not IClassicDesktopStyleApplicationLifetime desktop
                || desktop.MainWindow?.StorageProvider is not { } provider)
                throw new NullReferenceException("Missing StorageProvider instance.");

            // With a filter list, the default extension is the first extension of the first
            // filter. A list with no entries, or a first entry with no extensions, throws on the
            // [0] index. A null list leaves both settings null. Example: ("Zip", ["zip"]) gives
            // the pattern "*.zip" and DefaultExtension "zip".
            var saveFilePickerOptions = new FilePickerSaveOptions()
            {
                Title = "SaveFilePicker",
                DefaultExtension = fileDialogFilter?[0]?.Extensions[0],
                FileTypeChoices = fileDialogFilter?
                    .Select(f => new FilePickerFileType(f.Name)
                    {
                        Patterns = f.Extensions
                                    .Select(ex => $"*.{ex}")
                                    .ToList()
                    })
                    .ToList(),
            };
            var file = await provider.SaveFilePickerAsync(saveFilePickerOptions);

            // A null file means the user cancelled. TryGetLocalPath can also yield null when the
            // chosen file has no local path.
            if (null == file) return null;

            return file.TryGetLocalPath();
            
        }

        public async Task<string[]?> ShowOpenFileDialogAsync(IList<IFileFilter>? fileDialogFilter, bool allowMulty = false)
        {
            if (Avalonia.Application.Current?.ApplicationLifetime is not IClassicDesktopStyleApplicationLifetime desktop
                || desktop.MainWindow?.StorageProvider is not { } provider)
                throw new NullReferenceException("Missing StorageProvider instance.");

            // Built the same way as the save options, except that filters go to FileTypeFilter and
            // multiple selection follows allowMulty.
            var fileOptions = new FilePickerOpenOptions()
            {
                Title = "OpenFilePicker",
                AllowMultiple = allowMulty,
                FileTypeFilter = fileDialogFilter?
                    .Select(f => new FilePickerFileType(f.Name)
                    {
                        Patterns = f.Extensions
                                    .Select(ex => $"*.{ex}")
                                    .ToList(),
                    })
                    .ToList(),
            };

            var result = await provider.OpenFilePickerAsync(fileOptions);
            if (result == null) return null;

            var sPaths = new List<string>();
            // Files without a local path are dropped, so the array can be shorter than the
            // selection, or empty.
            foreach(var file in result)
            {
                if (file.TryGetLocalPath() is { } path)
                    sPaths.Add(path);
            }

            return sPaths.ToArray();
        }
        public async Task<string> ShowOpenFolderDialogAsync()
        {
            if (Avalonia.Application.Current?.ApplicationLifetime is not IClassicDesktopStyleApplicationLifetime desktop
                || desktop.MainWindow?.StorageProvider is not { } provider)
                throw new NullReferenceException("Missing StorageProvider instance.");

            var folderOptions = new FolderPickerOpenOptions()
            {
                Title = "OpenFolderPicker",
                AllowMultiple = false
            };

            var result = await provider.OpenFolderPickerAsync(folderOptions);            
            // Cancel, an empty selection and a folder without a local path all come back as an
            // empty string, never null.
            if (result == null || result.Count < 1) return string.Empty;
            
            return result[0].TryGetLocalPath() ?? string.Empty;

        }
        #endregion
    }
}
