using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;

namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// Page of a document: format, orientation, margins.
    /// </summary>
    public interface IPageParameters
    {
        /// <summary>
        /// Left margin.
        /// </summary>
        double LeftMargin { get; set; }

        /// <summary>
        /// Top margin.
        /// </summary>
        double TopMargin { get; set; }

        /// <summary>
        /// Right margin.
        /// </summary>
        double RightMargin { get; set; }

        /// <summary>
        /// Bottom margin.
        /// </summary>
        double BottomMargin { get; set; }

        /// <summary>
        /// Orientation.
        /// </summary>
        EPageOrientations PageOrientation { get; set; }

        /// <summary>
        /// Format.
        /// </summary>
        ESupportedPageFormats PageFormat { get; set; }

        /// <summary>
        /// Size of the page.
        /// </summary>
        SizeHelper PageSize { get; }

        /// <summary>
        /// Width inside the margins.
        /// </summary>
        double WorkAreaWidth { get; }

        /// <summary>
        /// Sets the size of the page.
        /// </summary>
        void UpdatePageSize(SizeHelper newPageSize);
    }
}
