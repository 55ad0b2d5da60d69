/*
 * Checks the image jobs directly on Image32 and the filters, using small solid bitmaps drawn in
 * memory so every expected pixel can be worked out by hand. Load follows the two steps the form's
 * open command goes through, and each other test runs a single filter on a fresh bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using BmpBender.Drawing;
using BmpBender.Drawing.Imaging.Filters;
using Xunit;

namespace BmpBender.Tests
{
    /// <summary>
    /// The image jobs, through Image32 and the filters in the order Manager joins them.
    /// </summary>
    public class ImageJobTests
    {
        private static Bitmap MakeImage(int width, int height, Color color)
        {
            // 32bpp ARGB, so an opaque Clear colour gives alpha 255 on every pixel.
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(color);
            }
            return image;
        }

        /// <summary>
        /// What Manager.LoadImage does with a bitmap.
        /// </summary>
        private static Bitmap Load(Bitmap image)
        {
            // Image32.Factory prepares the bitmap and the gray filter turns it gray, as in
            // Manager.LoadImage.
            return new GrayScaleFilter().ProcessImage(Image32.Factory(image));
        }

        [Fact]
        public void LoadTurnsColourGrayAndFuchsiaTransparent()
        {
            Bitmap image = MakeImage(4, 4, Color.FromArgb(200, 100, 50));
            image.SetPixel(0, 0, Color.Fuchsia);

            Bitmap loaded = Load(image);

            Color pixel = loaded.GetPixel(2, 2);
            Assert.Equal(255, pixel.A);
            Assert.Equal(pixel.R, pixel.G);
            Assert.Equal(pixel.G, pixel.B);
            // For 200, 100, 50 the common 0.299/0.587/0.114 weights give 59.8 + 58.7 + 5.7 =
            // 124.2, which rounds to 124.
            Assert.Equal(124, pixel.R);
            Assert.Equal(0, loaded.GetPixel(0, 0).A);
            Assert.True(Image32.HasCurrentTransparency(loaded));
        }

        [Fact]
        public void LoadReducesLargeImageToTheLimit()
        {
            // 1000 x 1000 is 1,000,000 pixels. Scaling both sides by 0.8 gives 800 x 800 =
            // 640,000, exactly the limit.
            Bitmap loaded = Load(MakeImage(1000, 1000, Color.Gray));

            Assert.True(loaded.Width * loaded.Height <= 640000);
            Assert.Equal(800, loaded.Width);
        }

        [Fact]
        public void LoadRefusesUnsupportedFormat()
        {
            // The open command catches this ArgumentException and shows it as an error.
            Assert.Throws<ArgumentException>(() => Image32.Factory(new Bitmap(4, 4, PixelFormat.Format16bppRgb565)));
        }

        [Fact]
        public void BlurSoftensHardEdgeAndReportsProgress()
        {
            Bitmap image = MakeImage(10, 4, Color.Black);
            for (int y = 0; y < 4; y++)
            {
                for (int x = 5; x < 10; x++)
                {
                    image.SetPixel(x, y, Color.White);
                }
            }
            GaussianBlurFilter filter = new GaussianBlurFilter(2);
            List<int> percents = new List<int>();
            filter.ProgressEvent += (sender, e) => percents.Add(e.Percent);

            Bitmap blurred = filter.ProcessImage(image);

            // With radius 2, pixels 4 and 5 lie on the black-to-white edge and take a mix. Pixels
            // 0 and 9 are five columns from the other colour, beyond the radius, so they keep pure
            // black and pure white.
            Assert.InRange(blurred.GetPixel(4, 1).R, 1, 254);
            Assert.InRange(blurred.GetPixel(5, 1).R, 1, 254);
            Assert.Equal(0, blurred.GetPixel(0, 1).R);
            Assert.Equal(255, blurred.GetPixel(9, 1).R);
            Assert.Equal(255, blurred.GetPixel(4, 1).A);
            Assert.Contains(100, percents);
            // The last report is 0, which the form uses to clear its progress bar.
            Assert.Equal(0, percents[percents.Count - 1]);
        }

        [Fact]
        public void InvertTurnsEachChannel()
        {
            Bitmap inverted = new InvertFilter().ProcessImage(MakeImage(2, 2, Color.FromArgb(255, 10, 100, 250)));

            // Each colour channel becomes 255 minus itself (10, 100, 250 turn into 245, 155, 5),
            // and alpha stays 255.
            Assert.Equal(Color.FromArgb(255, 245, 155, 5), inverted.GetPixel(1, 1));
        }

        [Fact]
        public void TransparencyClearsOnlyThatColour()
        {
            Bitmap image = MakeImage(2, 2, Color.White);
            image.SetPixel(1, 1, Color.Black);

            Bitmap white = new TransparencyFilter(TransparencyOperation.White).ProcessImage(image);
            Bitmap black = new TransparencyFilter(TransparencyOperation.Black).ProcessImage(image);

            Assert.Equal(0, white.GetPixel(0, 0).A);
            Assert.Equal(255, white.GetPixel(1, 1).A);
            Assert.Equal(255, black.GetPixel(0, 0).A);
            Assert.Equal(0, black.GetPixel(1, 1).A);
            Assert.True(Image32.HasCurrentTransparency(white));
            // The source still has no transparency, so neither filter changed the bitmap it was
            // given.
            Assert.False(Image32.HasCurrentTransparency(image));
        }
    }
}
