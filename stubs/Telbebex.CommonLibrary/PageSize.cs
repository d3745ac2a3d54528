// Stands in for the page-size attribute of the maker's common library: the size of a supported
// page format in millimetres, read back through Helpers.GetAttribute<PageSize>().
using System;

namespace Telbebex.CommonLibrary
{
    /// <summary>
    /// The width and height of a page format in millimetres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PageSize : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageSize"/> class.
        /// </summary>
        /// <param name="width">Page width in millimetres.</param>
        /// <param name="height">Page height in millimetres.</param>
        public PageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets the page width in millimetres.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Gets the page height in millimetres.
        /// </summary>
        public double Height { get; }
    }
}
