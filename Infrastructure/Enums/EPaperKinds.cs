namespace Infrastructure.Enums
{
    /// <summary>
    /// Paper sizes a page format prints on; the values are those of System.Drawing.Printing.PaperKind
    /// (Windows only), so a Windows print service can cast them.
    /// </summary>
    public enum EPaperKinds
    {
        Letter = 1,
        Legal = 5,
        A3 = 8,
        A4 = 9,
        A5 = 11,
        B5 = 13
    }
}
