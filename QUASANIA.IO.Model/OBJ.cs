using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;

namespace QUASANIA.IO.Model
{
    /// <summary>
    /// The OBJ file format is a simple data-format that represents 3D geometry alone – 
    /// namely, the position of each vertex, the UV position of each texture coordinate vertex, 
    /// vertex normals, and the faces that make each polygon defined as a list of vertices, and texture vertices.
    /// </summary>
    public sealed class OBJ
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
        /// Cloud of vertexes defined in file.
        /// </summary>
        private Dictionary<int, Point3D> vertexCloud;

        /// <summary>
        /// Texture coordinates.
        /// </summary>
        private Dictionary<int, Point> textureCoords;

        /// <summary>
        /// Normals.
        /// </summary>
        private Dictionary<int, Vector3D> normalsVectors;

        /// <summary>
        /// If the object is already translated to the origin position.
        /// </summary>
        private bool isTranslated;

        /// <summary>
        /// The first vertex defining the plane of stl surface.
        /// </summary>
        private Point3D point1;

        /// <summary>
        /// The second vertex defining the plane of stl surface.
        /// </summary>
        private Point3D point2;

        /// <summary>
        /// The third vertex defining the plane of stl surface.
        /// </summary>
        private Point3D point3;

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Initializes a new instance of <see cref="OBJ"/> class.
        /// </summary>
        public OBJ()
        {
            // Both dictionaries live as long as the instance. Read empties them first, because
            // each file numbers its entries from 1.
            vertexCloud = new Dictionary<int, Point3D>();
            normalsVectors = new Dictionary<int, Vector3D>();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Reads OBJ formated file.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"/> reference.</param>
        /// <param name="fileSource">Path to source/input file.</param>
        public void Read(ref MeshGeometry3D mesh, string fileSource)
        {
            StringBuilder stringBuilder;
            long fileSize = 0;
            long fileRunningReadSize = 0;
            int percent = 0;

            FileInfo fileInfo = new FileInfo(fileSource);
            fileSize = fileInfo.Length;

            vertexCloud.Clear();
            normalsVectors.Clear();
            isTranslated = false;

            using (StreamReader reader = new StreamReader(fileSource))
            {
                stringBuilder = new StringBuilder();

                // The counters are pre-incremented, so the first v, vt and vn entries get key 1.
                // This matches the 1-based indices used by face lines.
                int vseq = 0;
                int vtseq = 0;
                int vnseq = 0;

                while (!reader.EndOfStream)
                {
                    stringBuilder.Append(reader.ReadLine());
                    // Line terminators are not counted, so the percentage ends slightly below 100.
                    fileRunningReadSize += stringBuilder.Length;

                    // Only spaces separate fields. A tab-separated line stays a single token and
                    // falls to the default case.
                    string[] data = stringBuilder.ToString().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Keywords match in any letter case. An empty line yields an empty string and
                    // is ignored.
                    switch (data.Length > 0 ? data[0].ToUpper() : string.Empty)
                    {
                        case "#":
                            break;
                        case "V":
                            {
                                ParseVertex(++vseq, data);
                            }
                            break;
                        case "VT":
                            {
                                ParseVertexTextureCoords(++vtseq, data);
                            }
                            break;
                        case "VN":
                            {
                                ParseVertexNormals(++vnseq, data);
                            }
                            break;
                        case "S":
                            break;
                        case "F":
                            {
                                // A face is handled as soon as it is read, so every vertex it
                                // names must appear earlier in the file. A missing key throws
                                // KeyNotFoundException.
                                ParseFace(ref mesh, data);
                            }
                            break;
                        default:
                            break;
                    }
                    stringBuilder.Remove(0, stringBuilder.Length);

                    percent = (int)(((float)fileRunningReadSize / fileSize) * 100.0f);
                    if (ProgressEvent != null)
                    {
                        progressBarArguments = new ProgressBarEventArgs(percent);
                        ProgressEvent(this, progressBarArguments);
                    }
                }

                Helper.SetTextureCoords(ref mesh);

                if (ProgressEvent != null)
                {
                    progressBarArguments = new ProgressBarEventArgs(0);
                    ProgressEvent(this, progressBarArguments);
                }
            }
        }

        /// <summary>
        /// Parse vertex texture coordinates.
        /// </summary>
        /// <param name="vt">Position in cloud.</param>
        /// <param name="data">Texture coordinates.</param>
        private void ParseVertexTextureCoords(int vt, string[] data)
        {
            double x = Convert.ToDouble(data[1], CultureInfo.InvariantCulture);
            double y = Convert.ToDouble(data[2], CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Parse face.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> object reference.</param>
        /// <param name="data">Face data.</param>
        private void ParseFace(ref MeshGeometry3D mesh, string[] data)
        {
            //Face is represented by three points
            if (data.Length != 4) // reference "face" and three vertex line
            {
                // Only triangles are taken: the keyword plus three corners. Faces with more
                // corners are silently skipped.
                return;
            }

            // This runs once, at the first face. It needs at least one vertex already parsed,
            // otherwise Max throws InvalidOperationException.
            if (!isTranslated)
            {
                Translate();
            }

            foreach (string line in data)
            {
                if (line.ToUpper().Equals("F"))
                {
                    continue;
                }

                string[] vertex = line.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                // Plain "7" and "7//3" corners use only the leading vertex number. Negative
                // relative indices find no key and throw.
                if (!line.Contains("/") || line.Contains("//"))
                {
                    int vertIndex = Convert.ToInt32(vertex[0]);
                    mesh.TriangleIndices.Add(mesh.Positions.Count);
                    mesh.Positions.Add(vertexCloud[vertIndex]);
                    continue;
                }

                // "7/3" and "7/3/5": the first number is the vertex, the third the normal.
                int vertIndex1 = Convert.ToInt32(vertex[0]);
                mesh.TriangleIndices.Add(mesh.Positions.Count);
                mesh.Positions.Add(vertexCloud[vertIndex1]);

                if (vertex.Length > 2)
                {
                    int normalIndex1 = Convert.ToInt32(vertex[2]);
                    mesh.Normals.Add(normalsVectors[normalIndex1]);
                }
            }
        }

        private void Translate()
        {
            double minX = vertexCloud.Min(v => v.Value.X);
            double minY = vertexCloud.Min(v => v.Value.Y);

            // Moves the cloud so that its X and Y minimum are 0, as Helper.TranslateToPositiveQuadrant does.
            foreach (int key in vertexCloud.Keys.ToList())
            {
                Point3D point = vertexCloud[key];
                vertexCloud[key] = new Point3D(point.X - minX, point.Y - minY, point.Z);
            }

            isTranslated = true;
        }

        /// <summary>
        /// Parse vertex normals.
        /// </summary>
        /// <param name="vn">Position in cloud.</param>
        /// <param name="data">Vertex normals.</param>
        private void ParseVertexNormals(int vn, string[] data)
        {
            double x = Convert.ToDouble(data[1], CultureInfo.InvariantCulture);
            double y = Convert.ToDouble(data[2], CultureInfo.InvariantCulture);
            double z = Convert.ToDouble(data[3], CultureInfo.InvariantCulture);
            // Normals are keyed by their order of appearance, starting at 1. A duplicate key
            // throws ArgumentException.
            normalsVectors.Add(vn, new Vector3D(x, y, z));
        }

        /// <summary>
        /// Parse vertex.
        /// </summary>
        /// <param name="v">Position in cloud.</param>
        /// <param name="data">Vertex</param>
        private void ParseVertex(int v, string[] data)
        {
            double x = Convert.ToDouble(data[1], CultureInfo.InvariantCulture);
            double y = Convert.ToDouble(data[2], CultureInfo.InvariantCulture);
            double z = Convert.ToDouble(data[3], CultureInfo.InvariantCulture);
            // Vertices are keyed by their order of appearance, starting at 1, and must have at
            // least three coordinates or the indexing throws.
            vertexCloud.Add(v, new Point3D(x, y, z));
        }

        /// <summary>
        /// Saves <see cref="MeshGeometry3D"/> object to OBJ format file.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> reference.</param>
        /// <param name="fileDestination">Path to destination/output file.</param>
        public void Save(MeshGeometry3D mesh, string fileDestination)
        {
            using (StreamWriter file = new StreamWriter(fileDestination))
            {
                file.WriteLine("# " + Path.GetFileNameWithoutExtension(fileDestination));

                
                // One v line is written per triangle index, so a position shared by several
                // triangles is written once per use.
                foreach (int index in mesh.TriangleIndices)
                {
                    Point3D point = mesh.Positions[index];
                    file.WriteLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", (float)point.X, (float)point.Y, (float)point.Z));
                }

                if (mesh.TextureCoordinates.Count > 0)
                {
                    foreach (int index in mesh.TriangleIndices)
                    {
                        System.Windows.Point uv = mesh.TextureCoordinates[index];
                        file.WriteLine(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}", (float)uv.X, (float)uv.Y));
                    }
                }

                
                if (mesh.Normals.Count > 0)
                {
                    foreach (int index in mesh.TriangleIndices)
                    {
                        Vector3D n = mesh.Normals[index];
                        file.WriteLine(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}", (float)n.X, (float)n.Y, (float)n.Z));
                    }
                }

                StringBuilder stringBuilder = new StringBuilder();
                for (int index = 0; index < (mesh.TriangleIndices.Count / 3); index++)
                {
                    stringBuilder.Append("f");
                    // The n-th v, vt and vn lines written above are corner n, counted from 1.
                    for (int corner = index * 3 + 1; corner <= index * 3 + 3; corner++)
                    {
                        stringBuilder.Append(" ");
                        stringBuilder.Append(corner.ToString());

                        if (mesh.TextureCoordinates.Count > 0)
                        {
                            stringBuilder.Append("/");
                            stringBuilder.Append(corner.ToString());
                        }

                        if (mesh.Normals.Count > 0)
                        {
                            if (mesh.TextureCoordinates.Count > 0)
                            {
                                stringBuilder.Append("/");
                            }
                            else
                            {
                                stringBuilder.Append("//");
                            }

                            stringBuilder.Append(corner.ToString());
                        }
                    }
                    file.WriteLine(stringBuilder.ToString());
                    stringBuilder.Remove(0, stringBuilder.Length);
                }
            }

            // Only this final reset to 0 is raised. No progress is reported while saving.
            if (ProgressEvent != null)
            {
                progressBarArguments = new ProgressBarEventArgs(0);
                ProgressEvent(this, progressBarArguments);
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
