namespace AvaloniaControls11.Controls.PrintForm.Enums
{
    /// <summary>
    /// Which pages of a document are printed.
    /// </summary>
    public enum EPrintingModes
    {
        AllPages,
        CurrentPage,
        CustomPrint,
        OddPages,
        EvenPages
    }
}
