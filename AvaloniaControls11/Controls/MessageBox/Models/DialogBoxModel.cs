/*
 * Holds the bindable state of a message dialog: its texts, the icon path and which buttons are
 * visible. All of this state comes from a DialogBoxParams through UpdateParams, which the
 * constructor calls and which can be called again to show new content in the same model. Bound
 * setters raise change notifications through ReactiveUI so the view follows them. A button press
 * stores its result on the params' Window when that window is a DialogBox and then closes it, so
 * Window must be set before any button is pressed.
 */
using System.Windows.Input;
using Avalonia.Input.Platform;
using AvaloniaControls11.Controls.MessageBox.Enums;
using ReactiveUI;

namespace AvaloniaControls11.Controls.MessageBox.Models
{
    /// <summary>
    /// The view model of the <see cref="DialogBox"/>: texts, icon, visible buttons and the button command.
    /// </summary>
    public class DialogBoxModel : ReactiveObject
    {
        /// <summary>
        /// Kept because both commands read its Window when they run, not at construction;
        /// UpdateParams replaces it.
        /// </summary>
        private DialogBoxParams boxParams;
        private string contentTitle = string.Empty;
        private string contentHeader = string.Empty;
        private string contentMessage = string.Empty;
        private string? imagePath;
        private bool icon;
        /// <summary>
        /// UpdateParams assigns every one of these on each call, so no button from an earlier set
        /// stays visible.
        /// </summary>
        private bool isOkShowed, isYesShowed, isNoShowed, isAbortShowed, isRetryShowed, isIgnoreShowed, isCancelShowed;
        /// <summary>
        /// Default captions; UpdateParams never touches them, so custom captions survive a change
        /// of parameters.
        /// </summary>
        private string yesContent = "Yes", noContent = "No", abortContent = "Abort", ignoreContent = "Ignore", cancelContent = "Cancel", retryContent = "Retry";

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogBoxModel"/> class.
        /// </summary>
        public DialogBoxModel(DialogBoxParams boxParams)
        {
            this.boxParams = boxParams;
            // The result is the command parameter, so every button binds this one command and
            // passes its own EButtonResults value.
            ButtonClickCommand = ReactiveCommand.Create<EButtonResults>(ButtonClick);
            Copy = ReactiveCommand.CreateFromTask(CopyMessageAsync);
            // Runs the same path as a later update, so the first show and a re-show fill the
            // properties alike.
            UpdateParams(boxParams);
        }

        #region Bound properties

        public double MaxWidth { get; set; } = 500;
        public WindowStartupLocation LocationOfMyWindow { get; set; } = WindowStartupLocation.CenterOwner;
        public bool CanResize { get; set; }

        public string ContentTitle { get => contentTitle; set => this.RaiseAndSetIfChanged(ref contentTitle, value); }
        /// <summary>
        /// HasHeader is computed from contentHeader and has no setter of its own, so it is raised
        /// here to keep the header's visibility in step with the text.
        /// </summary>
        public string ContentHeader { get => contentHeader; set { this.RaiseAndSetIfChanged(ref contentHeader, value); this.RaisePropertyChanged(nameof(HasHeader)); } }
        public bool HasHeader => !string.IsNullOrEmpty(contentHeader);
        public string ContentMessage { get => contentMessage; set => this.RaiseAndSetIfChanged(ref contentMessage, value); }

        /// <summary>
        /// Gets whether an icon is shown.
        /// </summary>
        public bool Icon { get => icon; private set => this.RaiseAndSetIfChanged(ref icon, value); }

        /// <summary>
        /// Gets the asset path of the icon image.
        /// </summary>
        public string? ImagePath { get => imagePath; private set => this.RaiseAndSetIfChanged(ref imagePath, value); }

        public bool IsOkShowed { get => isOkShowed; private set => this.RaiseAndSetIfChanged(ref isOkShowed, value); }
        public bool IsYesShowed { get => isYesShowed; private set => this.RaiseAndSetIfChanged(ref isYesShowed, value); }
        public bool IsNoShowed { get => isNoShowed; private set => this.RaiseAndSetIfChanged(ref isNoShowed, value); }
        public bool IsAbortShowed { get => isAbortShowed; private set => this.RaiseAndSetIfChanged(ref isAbortShowed, value); }
        public bool IsRetryShowed { get => isRetryShowed; private set => this.RaiseAndSetIfChanged(ref isRetryShowed, value); }
        public bool IsIgnoreShowed { get => isIgnoreShowed; private set => this.RaiseAndSetIfChanged(ref isIgnoreShowed, value); }
        public bool IsCancelShowed { get => isCancelShowed; private set => this.RaiseAndSetIfChanged(ref isCancelShowed, value); }

        public string YesContent { get => yesContent; set => this.RaiseAndSetIfChanged(ref yesContent, value); }
        public string NoContent { get => noContent; set => this.RaiseAndSetIfChanged(ref noContent, value); }
        public string AbortContent { get => abortContent; set => this.RaiseAndSetIfChanged(ref abortContent, value); }
        public string IgnoreContent { get => ignoreContent; set => this.RaiseAndSetIfChanged(ref ignoreContent, value); }
        public string CancelContent { get => cancelContent; set => this.RaiseAndSetIfChanged(ref cancelContent, value); }
        public string RetryContent { get => retryContent; set => this.RaiseAndSetIfChanged(ref retryContent, value); }

        /// <summary>
        /// Gets the command of every button; its parameter is the button's result.
        /// </summary>
        public ICommand ButtonClickCommand { get; }

        /// <summary>
        /// Gets the command that copies the header and message to the clipboard (Ctrl+C).
        /// </summary>
        public ICommand Copy { get; }

        #endregion

        /// <summary>
        /// Shows the given texts, icon and buttons.
        /// </summary>
        public void UpdateParams(DialogBoxParams boxParams)
        {
            this.boxParams = boxParams;
            ContentTitle = boxParams.ContentHeader;
            ContentHeader = boxParams.ContentHeader;
            ContentMessage = boxParams.ContentMessage;
            // Both None and Nothing mean no icon; any other value shows one.
            Icon = boxParams.Icon is not (EButtonIcons.None or EButtonIcons.Nothing);
            // The file name is the enum member's name, so a value X gives
            // "/Assets/DialogBox/X.png".
            ImagePath = Icon ? $"/Assets/DialogBox/{boxParams.Icon}.png" : null;

            EButtons buttons = boxParams.ButtonDefinitions;
            // Example: YesNoCancel turns on Yes, No and Cancel and turns off Ok, Retry, Abort and
            // Ignore; CancelRetry turns on only Cancel and Retry.
            IsOkShowed = buttons == EButtons.Ok;
            IsYesShowed = IsNoShowed = buttons is EButtons.YesNo or EButtons.YesNoCancel;
            IsCancelShowed = buttons is EButtons.YesNoCancel or EButtons.CancelRetry;
            IsRetryShowed = buttons is EButtons.CancelRetry or EButtons.AbortRetryIgnore;
            IsAbortShowed = IsIgnoreShowed = buttons == EButtons.AbortRetryIgnore;
        }

        private void ButtonClick(EButtonResults result)
        {
            // Only a DialogBox carries a Result; any other window is closed without one.
            if (boxParams.Window is DialogBox dialogBox)
            {
                dialogBox.Result = result;
            }

            // With no Window set, nothing is closed and no result is stored.
            boxParams.Window?.Close();
        }

        private async Task CopyMessageAsync()
        {
            // The clipboard is reached through the window's top level; without a window or a
            // clipboard the copy silently does nothing.
            IClipboard? clipboard = boxParams.Window is { } window ? TopLevel.GetTopLevel(window)?.Clipboard : null;
            if (clipboard != null)
            {
                // Example: header "Error" and message "Disk full" copy as two lines; an empty
                // header copies only the message.
                await clipboard.SetTextAsync(HasHeader ? ContentHeader + Environment.NewLine + ContentMessage : ContentMessage);
            }
        }
    }
}
