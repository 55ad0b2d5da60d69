using System.Windows.Media.Media3D;

namespace QUASANIA.IO.Model
{
    /// <summary>
    /// Helper class with static methods for calculating normals, texture coordinates translation.
    /// </summary>
    public sealed class Helper
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Helper"/> class.
        /// </summary>
        private Helper()
        {

        }

        /// <summary>
        /// Calculates the normal vector of 3D surface.
        /// </summary>
        /// <param name="point1">The first points defining surface plane.</param>
        /// <param name="point2">The second points defining surface plane.</param>
        /// <param name="point3">The third points defining surface plane.</param>
        /// <returns>Returns normal vector of a surface.</returns>
        public static Vector3D CalculateNormals(Point3D point1, Point3D point2, Point3D point3)
        {
            // Both edges are taken in winding order, so the result follows the right-hand rule.
            // Example: (0,0,0), (1,0,0), (1,1,0) gives u = (1,0,0), v = (0,1,0) and a normal of
            // (0,0,1).
            Vector3D u = new Vector3D((point2.X - point1.X), (point2.Y - point1.Y), (point2.Z - point1.Z));
            Vector3D v = new Vector3D((point3.X - point2.X), (point3.Y - point2.Y), (point3.Z - point2.Z));
            // The result is not normalised, and its length equals twice the triangle area.
            return Vector3D.CrossProduct(u, v);
        }

        /// <summary>
        /// Moves every position so that the mesh's X and Y minimum are 0; Z stays.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> reference.</param>
        public static void TranslateToPositiveQuadrant(ref MeshGeometry3D mesh)
        {
            Rect3D bounds = mesh.Bounds;
            for (int index = 0; index < mesh.Positions.Count; index++)
            {
                Point3D point = mesh.Positions[index];
                mesh.Positions[index] = new Point3D(point.X - bounds.X, point.Y - bounds.Y, point.Z);
            }
        }

        /// <summary>
        /// Adds one normal per position: the sum of the normals of the triangles that use it.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> reference.</param>
        public static void SetNormals(ref MeshGeometry3D mesh)
        {
            Vector3D[] normals = new Vector3D[mesh.Positions.Count];
            for (int index = 0; index + 2 < mesh.TriangleIndices.Count; index += 3)
            {
                Vector3D normal = CalculateNormals(mesh.Positions[mesh.TriangleIndices[index]],
                                                   mesh.Positions[mesh.TriangleIndices[index + 1]],
                                                   mesh.Positions[mesh.TriangleIndices[index + 2]]);
                normals[mesh.TriangleIndices[index]] += normal;
                normals[mesh.TriangleIndices[index + 1]] += normal;
                normals[mesh.TriangleIndices[index + 2]] += normal;
            }
            foreach (Vector3D normal in normals)
            {
                mesh.Normals.Add(normal);
            }
        }

        /// <summary>
        /// Sets texture coordinates for every position of the mesh.
        /// </summary>
        /// <param name="mesh"><see cref="MeshGeometry3D"></see> reference.</param>
        public static void SetTextureCoords(ref MeshGeometry3D mesh)
        {
            // This is a wildly incomplete solution at best:
            double invertedSizeX = 1.0 / (mesh.Bounds.SizeX - 1.0);
            // The y factor works like x. With SizeY = 5, a vertex at y = 2 maps to v = 0.5.
            double invertedSizeY = 1.0 / (mesh.Bounds.SizeY - 1.0);

            // Coordinates are appended, one per position, so the n-th belongs to the n-th
            // position. Existing entries are kept.
            foreach (Point3D vertex in mesh.Positions)
            {
                mesh.TextureCoordinates.Add(new System.Windows.Point(vertex.X * invertedSizeX, vertex.Y * invertedSizeY));
            }
        }

    }
}
