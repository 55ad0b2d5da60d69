using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;

namespace QUASANIA.IO.Model
{
    #region Definitions

    /// <summary>
    /// Defines the file format.
    /// </summary>
    public enum Format
    {
        /// <summary>
        /// Representes an ASCII format.
        /// </summary>
        ASCII,

        /// <summary>
        /// Representes a Binary format.
        /// </summary>
        Binary
    };

    #endregion

    /// <summary>
    /// STereoLitography class. It stands for STereoLithography. It is also known as "Standard Tessellated Language or Surface Triangle Language" 
    /// OpenGL applications use these models to draw surfaces of a 3D object. The triangular polygons created with vertices are 
    /// joined together to form the surface of the object. 
    /// </summary>
    public sealed class STL
    {
        /// <summary>
        /// Event used for for reporting the progress made and for showing the progres bar.
        /// </summary>
        public event EventHandler<ProgressBarEventArgs> ProgressEvent;

        /// <summary>
        /// Event argument passed through the progress event.
        /// </summary>
        public ProgressBarEventArgs progressBarArguments;

        #region Local variables

        /// <summary>
        /// The first point used for planing surface.
        /// </summary>
        private Point3D point1;

        /// <summary>
        /// The second point used for planing surface.
        /// </summary>
        private Point3D point2;

        /// <summary>
        /// The third point used for planing surface.
        /// </summary>
        private Point3D point3;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of <see cref="STL"/> class.
        /// </summary>
        public STL()
        {

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads ASCII or Binary formated file.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"/> reference.</param>
        /// <param name="fileSource">Path to source/input file.</param>
        public void Read(ref MeshGeometry3D mesh, string fileSource) 
        {
            // The format is decided from the first line and the file's length, and the file is
            // then reopened by the matching reader.
            Format fileFormat;

            using (var file = new StreamReader(fileSource))
            {
                // An empty file makes ReadLine return null and this call throws, and a blank first
                // line leaves no token for the check below. Only spaces separate tokens, so a tab
                // after the keyword keeps it in the first token.
                string[] dataHeader = file.ReadLine().Split(new char[] { ' ' },
                                      StringSplitOptions.RemoveEmptyEntries);

                // A binary file is 84 bytes plus 50 per triangle counted at byte 80; many
                // exporters start its header with "solid" too.
                byte[] count = new byte[4];
                file.BaseStream.Position = 80;
                file.BaseStream.Read(count, 0, 4);
                bool isBinarySize = 84 + 50L * BitConverter.ToUInt32(count, 0) == file.BaseStream.Length;

                // Any other file whose first token contains SOLID, in any letter case, is read as
                // text. Every other file is read as binary.
                if (dataHeader[0].ToUpper().Contains("SOLID") && !isBinarySize)
                {
                    fileFormat = Format.ASCII;
                }
                else
                {
                    fileFormat = Format.Binary;
                }
            }

            switch (fileFormat)
            {
                case Format.ASCII:
                    ReadAsciiFile(ref mesh, fileSource);
                    break;
                case Format.Binary:
                    ReadBinaryFile(ref mesh, fileSource);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Binary layout: an 80-byte header, a 32-bit triangle count, then 50 bytes per triangle
        /// (12 floats for the normal and three vertices, plus a 2-byte attribute). For example, 2
        /// triangles take 84 + 2 × 50 = 184 bytes.
        /// </summary>
        private void ReadBinaryFile(ref MeshGeometry3D mesh, string fileSource)
        {
            int percent = 0;
            var uniquePoints = new Dictionary<Point3D, int>();
            using (var br = new BinaryReader(File.OpenRead(fileSource)))
            {
                // The header content is ignored.
                _ = br.ReadBytes(80);

                // The loop reads exactly this many records. A file shorter than the count makes
                // the BinaryReader throw EndOfStreamException.
                int nrOfTriangles = br.ReadInt32();

                double x = 0.0;
                double y = 0.0;
                double z = 0.0;

                for (int index = 0; index < nrOfTriangles; index++)
                {
                    // The stored facet normal is discarded, so only positions reach the mesh.
                    _ = br.ReadSingle();
                    _ = br.ReadSingle();
                    _ = br.ReadSingle();

                    # region Add points
                    x = br.ReadSingle();
                    y = br.ReadSingle();
                    z = br.ReadSingle();
                    // Each triangle appends three positions of its own, and shared corners are not
                    // merged. Each position gets its own triangle index.
                    point1 = new Point3D(x, y, z);
                    mesh.TriangleIndices.Add(mesh.Positions.Count);
                    mesh.Positions.Add(point1);

                    x = br.ReadSingle();
                    y = br.ReadSingle();
                    z = br.ReadSingle();
                    point2 = new Point3D(x, y, z);
                    mesh.TriangleIndices.Add(mesh.Positions.Count);
                    mesh.Positions.Add(point2);

                    x = br.ReadSingle();
                    y = br.ReadSingle();
                    z = br.ReadSingle();
                    point3 = new Point3D(x, y, z);
                    mesh.TriangleIndices.Add(mesh.Positions.Count);
                    mesh.Positions.Add(point3);
                    #endregion

                    // The 2-byte attribute field is skipped so the next record starts on its
                    // 50-byte boundary.
                    _ = br.ReadBytes(2);

                    percent = (int)(((float)index / nrOfTriangles) * 100.0f);
                    if (ProgressEvent != null)
                    {
                        progressBarArguments = new ProgressBarEventArgs(percent);
                        ProgressEvent(this, progressBarArguments);
                    }
                }

                // Texture coordinates are built only after every position is in the mesh and moved
                // to X and Y from 0, because they depend on the mesh bounds.
                Helper.TranslateToPositiveQuadrant(ref mesh);
                Helper.SetTextureCoords(ref mesh);

                if (ProgressEvent != null)
                {
                    // A final value of 0 tells listeners that loading has finished.
                    progressBarArguments = new ProgressBarEventArgs(0);
                    ProgressEvent(this, progressBarArguments);
                }
            }
        }

        /// <summary>
        /// Each facet is assumed to take exactly seven lines in fixed order: facet, outer loop,
        /// three vertex lines, endloop, endfacet. Only the endsolid check and the vertex token
        /// count are validated.
        /// </summary>
        private void ReadAsciiFile(ref MeshGeometry3D mesh, string fileSource)
        {
            Point3D point = new Point3D();
            StringBuilder stringBuilder;
            long fileSize = 0;
            // Only line characters are counted, not line terminators, so the percentage stays
            // somewhat below 100 even at the end of the file.
            long fileRunningReadSize = 0;
            int percent = 0;

            FileInfo fileInfo = new FileInfo(fileSource);
            fileSize = fileInfo.Length;

            using (StreamReader reader = new StreamReader(fileSource))
            {
                stringBuilder = new StringBuilder();
                stringBuilder.Append(reader.ReadLine()); // solid name

                while (!(reader.EndOfStream))
                {
                    fileRunningReadSize += stringBuilder.Length;
                    stringBuilder.Remove(0, stringBuilder.Length);

                    stringBuilder.Append(reader.ReadLine());// facet normal 0.0 0.0 0.0
                    // Endsolid is recognised only where a facet line is expected. Anywhere else it
                    // breaks the seven-line rhythm.
                    if (stringBuilder.ToString().Contains("endsolid")) // endsolid name
                    {
                        break;
                    }

                    fileRunningReadSize += stringBuilder.Length;
                    stringBuilder.Remove(0, stringBuilder.Length);

                    stringBuilder.Append(reader.ReadLine());// outer loop
                    fileRunningReadSize += stringBuilder.Length;
                    stringBuilder.Remove(0, stringBuilder.Length);

                    for (int index = 0; index < 3; index++)
                    {
                        stringBuilder.Append(reader.ReadLine());// vertex 2.000000e+001 -1.600000e+001 0.000000e+000
                        string[] data = stringBuilder.ToString().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        fileRunningReadSize += stringBuilder.Length;
                        stringBuilder.Remove(0, stringBuilder.Length);

                        // A vertex line must hold the keyword followed by exactly three numbers.
                        if (data.Length != 4)
                        {
                            throw new FormatException("Vertex line not properly formatted.");
                        }

                        point = new Point3D(Convert.ToDouble(data[1], CultureInfo.InvariantCulture),
                                            Convert.ToDouble(data[2], CultureInfo.InvariantCulture),
                                            Convert.ToDouble(data[3], CultureInfo.InvariantCulture));
                        mesh.TriangleIndices.Add(mesh.Positions.Count);
                        mesh.Positions.Add(point);
                    }
                    stringBuilder.Append(reader.ReadLine());// endloop
                    fileRunningReadSize += stringBuilder.Length;
                    stringBuilder.Remove(0, stringBuilder.Length);

                    stringBuilder.Append(reader.ReadLine());// endfacet

                    percent = (int)(((float)fileRunningReadSize / fileSize) * 100.0f);
                    if (ProgressEvent != null)
                    {
                        progressBarArguments = new ProgressBarEventArgs(percent);
                        ProgressEvent(this, progressBarArguments);
                    }
                }
            }

            Helper.TranslateToPositiveQuadrant(ref mesh);
            Helper.SetTextureCoords(ref mesh);
        }

        /// <summary>
        /// Save mesh object in ASCII/Binary format.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> reference.</param>
        /// <param name="fileDestination">Path to destination/output file.</param>
        /// <param name="format">Format of output file.</param>
        public void Save(MeshGeometry3D mesh, string fileDestination, Format format)
        {
            int percent = 0;
            // The loops use count / 3, so leftover indices are ignored, and a mesh without
            // TriangleIndices writes no facets.
            int nrOfIndices = mesh.TriangleIndices.Count;

            switch (format)
            {
                case Format.ASCII:
                    {
                        using (var file = new StreamWriter(fileDestination))
                        {
                            file.WriteLine("solid OBJECT");

                            for (int v = 0; v < (nrOfIndices / 3); v++)
                            {
                                point1 = mesh.Positions[mesh.TriangleIndices[v * 3]];
                                point2 = mesh.Positions[mesh.TriangleIndices[v * 3 + 1]];
                                point3 = mesh.Positions[mesh.TriangleIndices[v * 3 + 2]];

                                // When normals exist, one per position, the facet takes the normal
                                // of its first corner.
                                if (mesh.Normals.Count > 0)
                                {
                                    Vector3D normal = mesh.Normals[mesh.TriangleIndices[v * 3]];
                                    file.WriteLine("  facet normal " +
                                                           ((float)normal.X).ToString(CultureInfo.InvariantCulture) + " " +
                                                           ((float)normal.Y).ToString(CultureInfo.InvariantCulture) + " " +
                                                           ((float)normal.Z).ToString(CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    file.WriteLine("  facet normal 0 0 0");
                                }

                                file.WriteLine("    outer loop");
                                // Coordinates are narrowed to float and written with a decimal point
                                // whatever the culture.
                                file.Write("      vertex " + ((float)point1.X).ToString(CultureInfo.InvariantCulture) + " ");
                                file.Write(((float)point1.Y).ToString(CultureInfo.InvariantCulture) + " ");
                                file.WriteLine(((float)point1.Z).ToString(CultureInfo.InvariantCulture));

                                file.Write("      vertex " + ((float)point2.X).ToString(CultureInfo.InvariantCulture) + " ");
                                file.Write(((float)point2.Y).ToString(CultureInfo.InvariantCulture) + " ");
                                file.WriteLine(((float)point2.Z).ToString(CultureInfo.InvariantCulture));

                                file.Write("      vertex " + ((float)point3.X).ToString(CultureInfo.InvariantCulture) + " ");
                                file.Write(((float)point3.Y).ToString(CultureInfo.InvariantCulture) + " ");
                                file.WriteLine(((float)point3.Z).ToString(CultureInfo.InvariantCulture));
                                file.WriteLine("    endloop");

                                file.WriteLine("  endfacet");

                                percent = (int)(((float)v / (nrOfIndices / 3.0f)) * 100.0f);
                                if (ProgressEvent != null)
                                {
                                    progressBarArguments = new ProgressBarEventArgs(percent);
                                    ProgressEvent(this, progressBarArguments);
                                }
                            }

                            file.WriteLine("endsolid OBJECT");

                            if (ProgressEvent != null)
                            {
                                progressBarArguments = new ProgressBarEventArgs(0);
                                ProgressEvent(this, progressBarArguments);
                            }
                        }
                    }
                    break;
                case Format.Binary:
                    {
                        using (var file = new BinaryWriter(File.Open(fileDestination, FileMode.Create)))
                        {
                            string fileName = Path.GetFileName(fileDestination);
                            // PadRight never truncates. Only the first 80 bytes of the encoded
                            // name are written, which keeps the header fixed at 80 bytes.
                            string paddedFileName = fileName.PadRight(80, ' ');

                            file.Write(Encoding.Default.GetBytes(paddedFileName), 0, 80);
                            // The count is written as four bytes in machine byte order, matching
                            // the reader's ReadInt32 on the same machine.
                            file.Write(BitConverter.GetBytes(nrOfIndices / 3), 0, 4);

                            for (int v = 0; v < (nrOfIndices / 3); v++)
                            {
                                point1 = mesh.Positions[mesh.TriangleIndices[v * 3]];
                                point2 = mesh.Positions[mesh.TriangleIndices[v * 3 + 1]];
                                point3 = mesh.Positions[mesh.TriangleIndices[v * 3 + 2]];

                                // Every facet gets a zero normal.
                                file.Write(BitConverter.GetBytes(0), 0, 4);
                                file.Write(BitConverter.GetBytes(0), 0, 4);
                                file.Write(BitConverter.GetBytes(0), 0, 4);

                                file.Write(BitConverter.GetBytes((float)point1.X), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point1.Y), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point1.Z), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point2.X), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point2.Y), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point2.Z), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point3.X), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point3.Y), 0, 4);
                                file.Write(BitConverter.GetBytes((float)point3.Z), 0, 4);
                                // BitConverter returns two bytes for a char and only the first is
                                // written. These two zero bytes fill the 2-byte attribute field.
                                file.Write(BitConverter.GetBytes('\0'), 0, 1);
                                file.Write(BitConverter.GetBytes('\0'), 0, 1);
                                
                                percent = (int)(((float)v / (nrOfIndices / 3.0f)) * 100.0f);
                                if (ProgressEvent != null)
                                {
                                    progressBarArguments = new ProgressBarEventArgs(percent);
                                    ProgressEvent(this, progressBarArguments);
                                }
                            }

                            if (ProgressEvent != null)
                            {
                                progressBarArguments = new ProgressBarEventArgs(0);
                                ProgressEvent(this, progressBarArguments);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region Event declarations
        /// <summary>
        /// Event argument passed through the progress event.
        /// </summary>
        /// <seealso cref="System.EventArgs" />
        public class ProgressBarEventArgs : EventArgs
        {
            /// <summary>
            /// The percentage value of current progress.
            /// </summary>
            private int _percent;

            /// <summary>
            /// Gets the percentage value.
            /// </summary>
            /// <value>
            /// The percentage value of current progress.
            /// </value>
            public int Percent
            {
                get { return _percent; }
            }

            /// <summary>
            /// Initializes a new instance of <see cref="ProgressBarEventArgs"/> class.
            /// </summary>
            /// <param name="percent">The percentage value of current progress.</param>
            public ProgressBarEventArgs(int percent)
            {
                _percent = percent;
            }
        }
        #endregion
    }
}
