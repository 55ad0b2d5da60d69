/*
 * Holds a triangle as three Point3D corners plus a separate Vertices list, and declares a
 * two-value MaterialSide enum; nothing shown links the list to the corners.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;


namespace QUASANIA.Drawing3D.Wpf3DCanvas
{
    public class Triangle
    {
        /// <summary>
        /// Neither constructor sets this list, so Vertices stays null until assigned, and it is not
        /// kept in step with Point1 to Point3.
        /// </summary>
        private List<Point3D> m_Vertices;
        private Point3D m_Point1;
        private Point3D m_Point2;
        private Point3D m_Point3;

        public List<Point3D> Vertices
        {
            get { return m_Vertices; }
            set { m_Vertices = value; }
        }
        public Point3D Point1
        {
            get { return m_Point1; }
            set { m_Point1 = value; }
        }
        public Point3D Point2
        {
            get { return m_Point2; }
            set { m_Point2 = value; }
        }
        public Point3D Point3
        {
            get { return m_Point3; }
            set { m_Point3 = value; }
        }

        /// <summary>
        /// Point3D is a struct, so each corner starts at the origin (0,0,0).
        /// </summary>
        public Triangle()
        {
            m_Point1 = new Point3D();
            m_Point2 = new Point3D();
            m_Point3 = new Point3D();
        }

        public Triangle(Point3D point1, Point3D point2, Point3D point3)
        {
            this.m_Point1 = point1;
            this.m_Point2 = point2;
            this.m_Point3 = point3;
        }
    }

    /// <summary>
    /// The explicit values fix Surface at 0 and Backing at 1.
    /// </summary>
    public enum MaterialSide
    {
        Surface = 0,
        Backing = 1
    };
}
