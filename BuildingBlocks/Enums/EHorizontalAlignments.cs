namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Horizontal alignment of a document table cell (names match the PDF alignments).
    /// </summary>
    public enum EHorizontalAlignments
    {
        Left,
        Center,
        Right
    }
}
