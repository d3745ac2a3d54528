namespace AvaloniaControls11.Controls.PrintForm.Enums
{
    /// <summary>
    /// Which versions (original, copies) of a document are printed.
    /// </summary>
    public enum EDocumentVersionsPrinting
    {
        Original,
        Copy,
        OriginalAndCopy,
        OriginalAndTwoCopies,
        TrainingOriginal,
        TrainingCopy
    }
}
