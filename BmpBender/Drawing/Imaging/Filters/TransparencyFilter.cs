using System.Drawing;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// The colour that is made transparent.
    /// </summary>
    public enum TransparencyOperation
    {
        White,
        Black
    };

    /// <summary>
    /// Makes the pixels of one colour fully transparent.
    /// </summary>
    public class TransparencyFilter : FilterBase
    {
        private TransparencyOperation _transparencyOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransparencyFilter"/> class.
        /// </summary>
        /// <param name="transparencyOperation">The colour that is made transparent.</param>
        public TransparencyFilter(TransparencyOperation transparencyOperation)
        {
            this._transparencyOperation = transparencyOperation;
        }

        /// <summary>
        /// Processes the image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>A 32bpp ARGB copy whose pixels of that colour have alpha 0; the rest stay.</returns>
        public Bitmap ProcessImage(Bitmap image)
        {
            byte key = this._transparencyOperation == TransparencyOperation.White ? (byte)255 : (byte)0;
            byte[] pixels = ReadPixels(image);
            for (int offset = 0; offset < pixels.Length; offset += 4)
            {
                if (pixels[offset] == key && pixels[offset + 1] == key && pixels[offset + 2] == key)
                {
                    pixels[offset + 3] = 0;
                }
            }
            return WritePixels(pixels, image.Width, image.Height);
        }
    }
}
