namespace AvaloniaControls11.Controls.PrintForm.Models
{
    /// <summary>
    /// The view model of the <see cref="PrintView"/> (see <see cref="BasePrintViewModel"/>).
    /// </summary>
    public interface IPrintViewModel
    {
        /// <summary>
        /// Raised when the print view is to be closed.
        /// </summary>
        event Action? ViewClosingEvent;

        /// <summary>
        /// Gets or sets the 1-based index of the page shown at the top of the preview.
        /// </summary>
        int CurrentPageIndex { get; set; }
    }
}
