namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Which versions (original, copies) of a document are printed.
    /// </summary>
    public enum EDocumentVersionsPrinting
    {
        Single,
        CopyOriginal,
        OriginalCopyCopy,
        OriginalCopyCopyCopy,
        Original,
        Copy,
        TrainingOriginal,
        TrainingCopy
    }
}
