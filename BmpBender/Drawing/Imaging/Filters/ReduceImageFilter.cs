using System.Drawing;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Resizes an image.
    /// </summary>
    public class ReduceImageFilter
    {
        /// <summary>
        /// Replaces the image by a resized copy.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        public void ReduceImage(ref Bitmap image, int width, int height)
        {
            image = new Bitmap(image, width, height);
        }
    }
}
