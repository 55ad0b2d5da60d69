using System.Drawing;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Inverts the colours: each colour channel c becomes 255 - c.
    /// </summary>
    public class InvertFilter : FilterBase
    {
        /// <summary>
        /// Processes the image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>An inverted 32bpp ARGB copy; alpha is kept.</returns>
        public Bitmap ProcessImage(Bitmap image)
        {
            byte[] pixels = ReadPixels(image);
            for (int offset = 0; offset < pixels.Length; offset += 4)
            {
                pixels[offset] = (byte)(255 - pixels[offset]);
                pixels[offset + 1] = (byte)(255 - pixels[offset + 1]);
                pixels[offset + 2] = (byte)(255 - pixels[offset + 2]);
            }
            return WritePixels(pixels, image.Width, image.Height);
        }
    }
}
