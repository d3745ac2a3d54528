namespace AvaloniaControls11.Controls.MessageBox.Enums
{
    /// <summary>
    /// The icon shown beside a dialog box message. None and Nothing show no icon.
    /// </summary>
    public enum EButtonIcons
    {
        None,
        Nothing,
        OK,
        Yes,
        No,
        Cancel,
        GoBack,
        Warning,
        Question
    }
}
