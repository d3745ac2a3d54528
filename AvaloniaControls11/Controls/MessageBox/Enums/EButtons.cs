namespace AvaloniaControls11.Controls.MessageBox.Enums
{
    /// <summary>
    /// The set of buttons a dialog box shows.
    /// </summary>
    public enum EButtons
    {
        Ok,
        YesNo,
        YesNoCancel,
        CancelRetry,
        AbortRetryIgnore
    }
}
