namespace AvaloniaControls11.Controls.MessageBox.Enums
{
    /// <summary>
    /// The button a dialog box was closed with.
    /// </summary>
    public enum EButtonResults
    {
        None,
        Ok,
        OK = Ok,
        Yes,
        No,
        Abort,
        Retry,
        Ignore,
        Cancel,
        Continue,
        GoBack,
        Error
    }
}
