// Replaces the size value of the maker's common library: a page or image size.
namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// A width and height (the page sizes are in centimetres).
    /// </summary>
    public class SizeHelper
    {
        public SizeHelper(float width, float height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>Width.</summary>
        public float Width { get; }

        /// <summary>Height.</summary>
        public float Height { get; }
    }
}
