namespace AvaloniaControls11.Controls.PrintForm.Enums
{
    /// <summary>
    /// How the copies of a document are ordered.
    /// </summary>
    public enum ESortingPages
    {
        Collated,
        Uncollated
    }
}
