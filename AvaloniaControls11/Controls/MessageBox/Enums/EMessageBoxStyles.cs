namespace AvaloniaControls11.Controls.MessageBox.Enums
{
    /// <summary>
    /// The look of a dialog box window.
    /// </summary>
    public enum EMessageBoxStyles
    {
        BasicWindow
    }
}
