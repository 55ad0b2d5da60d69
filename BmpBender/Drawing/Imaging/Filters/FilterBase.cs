using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Base of the image filters: the progress event and the access to the pixels.
    /// </summary>
    public abstract class FilterBase
    {
        #region ProgressBarEventArgs Class
        /// <summary>
        /// ProgressEventArgs
        /// </summary>
        public class ProgressBarEventArgs : EventArgs
        {
            private int _percent;
            public int Percent
            {
                get { return _percent; }
            }

            public ProgressBarEventArgs(int percent)
            {
                _percent = percent;
            }
        }
        #endregion Class

        #region Members

        private EventHandler<ProgressBarEventArgs> _progressEvent;

        #endregion Members

        #region Events

        public event EventHandler<ProgressBarEventArgs> ProgressEvent
        {
            add { _progressEvent += value; }
            remove { _progressEvent -= value; }
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// Reports the progress made; 0 tells the listeners that the work is done.
        /// </summary>
        /// <param name="percent">The percent done.</param>
        protected void OnProgressEvent(int percent)
        {
            if (_progressEvent != null)
            {
                _progressEvent(this, new ProgressBarEventArgs(percent));
            }
        }

        /// <summary>
        /// Gets the gray (luminance) value of the pixel that starts at the offset.
        /// </summary>
        /// <param name="pixels">The pixels, as B, G, R, A bytes.</param>
        /// <param name="offset">The offset of the pixel's first byte.</param>
        /// <returns>The gray value, 0 to 255.</returns>
        protected static byte GetGray(byte[] pixels, int offset)
        {
            return (byte)Math.Round(0.114 * pixels[offset] + 0.587 * pixels[offset + 1] + 0.299 * pixels[offset + 2]);
        }

        /// <summary>
        /// Copies the pixels of the image out, as 32bpp ARGB.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>Four bytes a pixel (B, G, R, A), row after row, with no padding.</returns>
        protected static byte[] ReadPixels(Bitmap image)
        {
            BitmapData bmpData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] pixels = new byte[image.Width * image.Height * 4];
                Marshal.Copy(bmpData.Scan0, pixels, 0, pixels.Length);
                return pixels;
            }
            finally
            {
                image.UnlockBits(bmpData);
            }
        }

        /// <summary>
        /// Makes a new 32bpp ARGB image of the pixels.
        /// </summary>
        /// <param name="pixels">Four bytes a pixel (B, G, R, A), row after row.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>The new image.</returns>
        protected static Bitmap WritePixels(byte[] pixels, int width, int height)
        {
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bmpData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(pixels, 0, bmpData.Scan0, pixels.Length);
            image.UnlockBits(bmpData);
            return image;
        }

        #endregion Methods
    }
}
