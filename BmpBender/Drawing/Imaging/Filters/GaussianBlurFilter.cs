using System;
using System.Drawing;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Gaussian blur over the colour channels.
    /// </summary>
    public class GaussianBlurFilter : FilterBase
    {
        private int _radius;

        /// <summary>
        /// Initializes a new instance of the <see cref="GaussianBlurFilter"/> class.
        /// </summary>
        /// <param name="radius">The blur radius, in pixels: 1 and above.</param>
        public GaussianBlurFilter(int radius)
        {
            this._radius = radius;
        }

        /// <summary>
        /// Processes the image, reporting the percent done by rows and 0 at the end.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>A blurred 32bpp ARGB copy; alpha is kept.</returns>
        public Bitmap ProcessImage(Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            double[] kernel = CreateKernel();
            byte[] pixels = ReadPixels(image);
            byte[] rowsBlurred = (byte[])pixels.Clone();

            // The kernel is separable: the first pass blurs along the rows, the second along
            // the columns of the first pass's result. Samples beyond an edge take the edge pixel.
            for (int pass = 0; pass < 2; pass++)
            {
                byte[] source = pass == 0 ? pixels : rowsBlurred;
                byte[] target = pass == 0 ? rowsBlurred : pixels;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        for (int channel = 0; channel < 3; channel++)
                        {
                            double sum = 0;
                            for (int k = -this._radius; k <= this._radius; k++)
                            {
                                int sampleX = pass == 0 ? Math.Min(Math.Max(x + k, 0), width - 1) : x;
                                int sampleY = pass == 0 ? y : Math.Min(Math.Max(y + k, 0), height - 1);
                                sum += kernel[k + this._radius] * source[(sampleY * width + sampleX) * 4 + channel];
                            }
                            target[(y * width + x) * 4 + channel] = (byte)Math.Round(sum);
                        }
                    }
                    OnProgressEvent((pass * height + y + 1) * 100 / (2 * height));
                }
            }

            OnProgressEvent(0);
            return WritePixels(pixels, width, height);
        }

        /// <summary>
        /// Creates the normalised one-dimensional kernel, with a sigma of half the radius.
        /// </summary>
        /// <returns>2 * radius + 1 weights that add up to 1.</returns>
        private double[] CreateKernel()
        {
            double sigma = this._radius / 2.0;
            double[] kernel = new double[2 * this._radius + 1];
            double sum = 0;
            for (int i = 0; i < kernel.Length; i++)
            {
                int distance = i - this._radius;
                kernel[i] = Math.Exp(-(distance * distance) / (2 * sigma * sigma));
                sum += kernel[i];
            }
            for (int i = 0; i < kernel.Length; i++)
            {
                kernel[i] /= sum;
            }
            return kernel;
        }
    }
}
