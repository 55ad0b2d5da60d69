using System.Drawing;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Turns every pixel to its gray (luminance) value.
    /// </summary>
    public class GrayScaleFilter : FilterBase
    {
        /// <summary>
        /// Processes the image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>A gray 32bpp ARGB copy; alpha is kept, so transparent pixels stay so.</returns>
        public Bitmap ProcessImage(Bitmap image)
        {
            byte[] pixels = ReadPixels(image);
            for (int offset = 0; offset < pixels.Length; offset += 4)
            {
                byte gray = GetGray(pixels, offset);
                pixels[offset] = gray;
                pixels[offset + 1] = gray;
                pixels[offset + 2] = gray;
            }
            return WritePixels(pixels, image.Width, image.Height);
        }
    }
}
