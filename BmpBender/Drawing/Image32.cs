/*
 * Normalises incoming bitmaps for the rest of the program. Factory checks the pixel format and
 * runs PrepareImage, which shrinks images above 640,000 pixels and then makes fuchsia pixels
 * transparent, in that order. The steps pass the Bitmap by ref, so the caller's variable is
 * allowed to be reassigned along the way. HasCurrentTransparency scans a 32bpp ARGB bitmap for any
 * fully transparent pixel.
 */
using System;
using System.Drawing;
using System.Windows.Media.Media3D;
using System.Drawing.Imaging;
using System.Windows;
using System.Management;
using BmpBender.Drawing.Imaging.Filters;

namespace BmpBender.Drawing
{
    public sealed class Image32
    {
        private const double MIN_PIXEL_COUNT = 250000;
        private const double MAX_PIXEL_COUNT = 640000;
  

        public static Bitmap Factory(Bitmap image)
        {
            // Formats outside this list throw before the image is touched. Listed formats fall
            // through to the same preparation.
            switch (image.PixelFormat)
            {
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format24bppRgb:
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    PrepareImage(ref image);
                    break;
                default:
                    throw new ArgumentException("This file type is not supported:\n\r\n\rOnly - 1bpp, 8bpp, Indexed, 24bpp, and 32bpp\n\rcolor formats are usable.");
            }
            return image;
        }

        public static int CollectionSize(Bitmap image)
        {            
            int width = image.Width;
            int height = image.Height;
            // Example: a 3x3 image gives (2*2)*(2*2) = 16, and a width or height of 1 gives 0.
            int collectionSize = (width - 1) * 2 * ((height - 1) * 2);
            return collectionSize;
        }

        public static void PrepareImage(ref Bitmap image)
        {
            ResizeImage(ref image);
            ConvertTo32Argb(ref image);
        }

        private static void ResizeImage(ref Bitmap image)
        {
            double pixelCount = 0;
            double factor = 0;
            // Resolution is reset to 96 DPI even when no resize follows.
            image.SetResolution(96f, 96f);
            pixelCount = image.Width * image.Height;
            // An image of exactly 640,000 pixels is left at its size.
            if (pixelCount <= MAX_PIXEL_COUNT)
            {
                return;
            }

            // Width and height are both divided by this value, the square root of the ratio to the
            // limit, so 2,560,000 pixels gives 2 and 1,000,000 gives 1.25: 800x800, 640,000 pixels.
            factor = Math.Sqrt(pixelCount / MAX_PIXEL_COUNT);            
            SmallinizeImage(ref image, factor);
        }

        private static double SuggestedSize(ref Bitmap image)
        {    
            int percent = 3; //percent memory usage of triangles
            int max = 3; //plus and minus X, Y, Z
            int sizeOfPoint = 8;
            int convertToMegs = 1048576; //size of one meg
            int collectionSize = 0;
            double suggested = 0;
            double physicalMemory;
            double memoryPercent = 1.2;
            double usedMemory = 0;
            double MaxUsedAllowed = 0;
            double percentOver = 0;

            // The same count as CollectionSize, which is multiplied by the per-point constants to
            // estimate megabytes.
            collectionSize = ((image.Width - 1)*2* ((image.Height - 1))*2);
            // The division is integer division, so the estimate is truncated to whole megabytes.
            usedMemory = (int)(collectionSize * percent * max * sizeOfPoint * memoryPercent) / convertToMegs;
            physicalMemory = GetPhysicalMemory();
            
            MaxUsedAllowed = usedMemory / physicalMemory;
            // Only the share above half of physical memory counts. A ratio of 0.7 returns 20, and
            // 0.5 or less returns 0.
            if (MaxUsedAllowed > 0.5)
            {
                percentOver = MaxUsedAllowed - 0.5;
                suggested += (percentOver * 100);
            }
          
            return suggested;
        }

        private static double GetPhysicalMemory()
        {
            long totalMemory = 0;
            ManagementObjectSearcher search = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
            ManagementObjectCollection collection = search.Get();
            foreach (ManagementObject item in collection)
            {
                // TotalPhysicalMemory is in bytes. With several results the last one wins, and
                // with none the method returns 0.
                totalMemory = Convert.ToInt64(item["totalphysicalmemory"]);
            }

            return totalMemory / 1048576d;
        }

        private static void SmallinizeImage(ref Bitmap image, double factor)
        {
            int width = image.Width;
            int height = image.Height;           
            // Convert.ToInt32 rounds rather than truncates. For example, 1000 / 1.25 gives 800.
            int resizedWidth = Convert.ToInt32(width / factor);
            int resizedHeight = Convert.ToInt32(height / factor);

            ReduceImageFilter reducer = new ReduceImageFilter();
            reducer.ReduceImage(ref image, resizedWidth, resizedHeight);
        }

        private static bool GetThumbnailImageAbort()
        {
            return true;
        }

        private static void ConvertTo32Argb(ref Bitmap image)        
        {
            // Every pixel of exact Fuchsia becomes fully transparent.
            image.MakeTransparent(Color.Fuchsia);
        }


        public static unsafe bool HasCurrentTransparency(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format32bppArgb)
            {
                throw new ArgumentException("Invalid image format");
            }

            BitmapData bmpData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            try
            {
                for (int y = 0; y < bmpData.Height; ++y)
                {
                    var row = (byte*)bmpData.Scan0 + (y * bmpData.Stride);
                    for (int x = 0; x < bmpData.Width; ++x)
                    {
                        // In 32bpp ARGB memory the fourth byte of each pixel is alpha, so only
                        // alpha 0 counts as transparent.
                        if (row[x * 4 + 3] == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {                
                // Any failure during the scan is reported as transparency.
                return true;
            }
            finally
            {
                // The bits are unlocked on every exit path, including the early return inside the
                // loop.
                image.UnlockBits(bmpData);
            }

            return false;  //indicates no transparency

        }
    }



}
