using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using QUASANIA.IO.Model;
using Canvas = QUASANIA.Drawing3D.Wpf3DCanvas.Canvas;

namespace BmpBender.Drawing.Imaging.Filters
{
    /// <summary>
    /// Builds the relief model of an image: the height follows the gray values.
    /// </summary>
    public class Transmogrifier : FilterBase
    {
        private float _modelHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="Transmogrifier"/> class.
        /// </summary>
        /// <param name="modelHeight">The height of one gray step.</param>
        public Transmogrifier(float modelHeight)
        {
            this._modelHeight = modelHeight;
        }

        /// <summary>
        /// Appends the model of the image to the canvas's mesh, reporting the percent done by
        /// rows and 0 at the end.
        /// </summary>
        /// <param name="image">The 32bpp ARGB image.</param>
        /// <param name="canvas">The canvas.</param>
        public void TransmogrifyImage(Bitmap image, ref Canvas canvas)
        {
            int width = image.Width;
            int height = image.Height;
            byte[] pixels = ReadPixels(image);
            MeshGeometry3D mesh = canvas.Mesh;
            // Filled apart from the mesh, so that a change event is not raised for every point.
            Point3DCollection positions = new Point3DCollection(mesh.Positions);
            Int32Collection triangleIndices = new Int32Collection(mesh.TriangleIndices);

            for (int y = 0; y < height - 1; y++)
            {
                for (int x = 0; x < width - 1; x++)
                {
                    // A square of four pixels is drawn only when all four are opaque, so
                    // transparent pixels leave holes.
                    if (pixels[(y * width + x) * 4 + 3] == 0 || pixels[(y * width + x + 1) * 4 + 3] == 0 ||
                        pixels[((y + 1) * width + x) * 4 + 3] == 0 || pixels[((y + 1) * width + x + 1) * 4 + 3] == 0)
                    {
                        continue;
                    }
                    Point3D topLeft = GetPoint(pixels, width, height, x, y);
                    Point3D topRight = GetPoint(pixels, width, height, x + 1, y);
                    Point3D bottomLeft = GetPoint(pixels, width, height, x, y + 1);
                    Point3D bottomRight = GetPoint(pixels, width, height, x + 1, y + 1);

                    // Both triangles wind counter-clockwise seen from +Z.
                    foreach (Point3D point in new Point3D[] { bottomLeft, bottomRight, topRight, bottomLeft, topRight, topLeft })
                    {
                        triangleIndices.Add(positions.Count);
                        positions.Add(point);
                    }
                }
                OnProgressEvent((y + 1) * 100 / (height - 1));
            }

            mesh.Positions = positions;
            mesh.TriangleIndices = triangleIndices;
            Helper.SetTextureCoords(ref mesh);
            OnProgressEvent(0);
        }

        /// <summary>
        /// Gets the model point of a pixel: the image stands upright, with X and Y from 0, and
        /// its bright parts rise toward +Z.
        /// </summary>
        private Point3D GetPoint(byte[] pixels, int width, int height, int x, int y)
        {
            return new Point3D(x, height - 1 - y, GetGray(pixels, (y * width + x) * 4) * this._modelHeight);
        }
    }
}
