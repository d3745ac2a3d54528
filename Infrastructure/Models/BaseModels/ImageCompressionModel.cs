using Avalonia.Media.Imaging;

namespace Infrastructure.Models.BaseModels
{
    /// <summary>
    /// An asset image scaled down for display, with the path it was loaded from.
    /// </summary>
    public class ImageCompressionModel
    {
        public ImageCompressionModel(string path, Bitmap image)
        {
            Path = path;
            Image = image;
        }

        /// <summary>Asset path of the original image.</summary>
        public string Path { get; }

        /// <summary>The scaled image.</summary>
        public Bitmap Image { get; }
    }
}
