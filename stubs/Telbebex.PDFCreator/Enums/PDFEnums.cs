// Stands in for the enums of the PDF library the documents are made with (areas, borders,
// alignments, fonts), as its callers use them.
using System;

namespace Telbebex.PDFCreator.Enums
{
    /// <summary>Header or footer area of a page.</summary>
    public enum EPDFDocumentAreas
    {
        Header,
        Footer
    }

    /// <summary>Borders drawn around the cells of a table.</summary>
    [Flags]
    public enum EPDFDocumentBorderOptions
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    /// <summary>Horizontal alignment of text and images (names match BuildingBlocks' EHorizontalAlignments).</summary>
    public enum EPDFDocumentHorizontalAlignments
    {
        Left,
        Center,
        Right
    }

    /// <summary>Font families of the documents; drawn with the closest TrueType font of the system.</summary>
    public enum EPDFDocumentSupportedFontFamilies
    {
        RobotoCondensed_Regular,
        RobotoCondensed_Bold,
        RobotoCondensed_Italic
    }
}
