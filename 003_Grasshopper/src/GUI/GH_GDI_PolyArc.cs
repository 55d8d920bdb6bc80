using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Contains a GDI+ compatible container of figures.
    /// </summary>
    public class GH_GDI_PolyArc
    {
        /// <summary>
        /// A null entry marks a figure break, which ToPath turns into CloseFigure; every other
        /// entry is a LineCurve or an ArcCurve.
        /// </summary>
        private List<Curve> m_segments = new List<Curve>();

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_GDI_PolyArc"/> class.
        /// </summary>
        public GH_GDI_PolyArc()
        {
        }

        /// <summary>
        /// Duplicates a GDI path.
        /// </summary>
        public GH_GDI_PolyArc(GH_GDI_PolyArc other)
        {
            // This copies only the list, so both instances share the same curve objects; that is
            // harmless while nothing here changes a segment after it has been added.
            m_segments.AddRange(other.m_segments);
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Closes the current figure and starts a new figure.
        /// </summary>
        public void StartNewPath()
        {
            // The null marker closes the figure built so far; the next segment starts a new figure
            // in the same GraphicsPath.
            m_segments.Add(null);
        }

        /// <summary>
        /// Adds a line segment to the current path.
        /// </summary>
        /// <param name="Ax">x-coordinate of the starting point.</param>
        /// <param name="Ay">y-coordinate of the starting point.</param>
        /// <param name="Bx">x-coordinate of the ending point.</param>
        /// <param name="By">y-coordinate of the ending point.</param>
        public void AppendLine(double Ax, double Ay, double Bx, double By)
        {
            AppendLine(new Point3d(Ax, Ay, 0), new Point3d(Bx, By, 0));
        }

        /// <summary>
        /// Adds a line segment to the current path
        /// </summary>
        /// <param name="A">Starting point</param>
        /// <param name="B">Ending point</param>
        public void AppendLine(Point3d A, Point3d B)
        {
            m_segments.Add(new LineCurve(A, B));
        }

        /// <summary>
        /// Adds an arc segment to the current path
        /// </summary>
        /// <param name="Ax">x-coordinate of the starting point</param>
        /// <param name="Ay">y-coordinate of the starting point</param>
        /// <param name="Bx">x-coordinate of the ending point</param>
        /// <param name="By">y-coordinate of the ending point</param>
        /// <param name="Tx">x-coordinate of the starting point tangent.</param>
        /// <param name="Ty">y-coordinate of the starting point tangent.</param>
        public void AppendArc(double Ax, double Ay, double Bx, double By, double Tx, double Ty)
        {
            AppendArc(new Point3d(Ax, Ay, 0), new Point3d(Bx, By, 0), new Vector3d(Tx, Ty, 0));
        }

        /// <summary>
        /// Adds an arc segment to the current path
        /// </summary>
        /// <param name="A">Starting point</param>
        /// <param name="B">Ending point</param>
        /// <param name="Ta">Starting tangent</param>
        public void AppendArc(Point3d A, Point3d B, Vector3d Ta)
        {
            // The arc is fixed by its start point, its start tangent and its end point; its radius
            // and sweep follow from those three.
            Arc a = new Arc(A, Ta, B);
            AppendArc(a);
        }

        /// <summary>
        /// Adds an arc segment to the current path
        /// </summary>
        /// <param name="Ax">x-coordinate of the starting point</param>
        /// <param name="Ay">y-coordinate of the starting point</param>
        /// <param name="Bx">x-coordinate of the mid point</param>
        /// <param name="By">y-coordinate of the mid point</param>
        /// <param name="Cx">x-coordinate of the ending point</param>
        /// <param name="Cy">y-coordinate of the ending point</param>
        public void AppendArc3Pt(double Ax, double Ay, double Bx, double By, double Cx, double Cy)
        {
            AppendArc3Pt(new Point3d(Ax, Ay, 0), new Point3d(Bx, By, 0), new Point3d(Cx, Cy, 0));
        }

        /// <summary>
        /// Adds an arc segment to the current path
        /// </summary>
        /// <param name="A">Starting point</param>
        /// <param name="B">Mid point</param>
        /// <param name="C">Ending point</param>
        public void AppendArc3Pt(Point3d A, Point3d B, Point3d C)
        {
            AppendArc(new Arc(A, B, C));
        }

        /// <summary>
        /// Adds an arc segment to the current path
        /// </summary>
        /// <param name="Arc">Angular arc segment</param>
        public void AppendArc(Arc Arc)
        {
            m_segments.Add(new ArcCurve(Arc));
        }

        /// <summary>
        /// Builds a new GraphicsPath on every call; the caller owns it and must dispose it. Z
        /// coordinates are dropped and values are narrowed to float.
        /// </summary>
        public GraphicsPath ToPath()
        {
            GraphicsPath path = new GraphicsPath();

            foreach (Curve seg in m_segments)
            {
                if (seg == null)
                {
                    // Two nulls in a row, or a null at the very start, only close an empty or
                    // already closed figure.
                    path.CloseFigure();
                    continue;
                }

                if (seg is ArcCurve)
                {
                    ArcCurve arc = (ArcCurve)seg;

                    // Arcs are rebuilt from their start, end and start tangent, so only circular
                    // arcs survive the trip.
                    GH_GraphicsUtil.AppendArc(arc.PointAtStart, arc.PointAtEnd, arc.TangentAtStart, path);
                }
                else
                {
                    // Any segment that is not an ArcCurve is drawn as a straight line from its
                    // start point to its end point.
                    path.AddLine(
                      Convert.ToSingle(seg.PointAtStart.X), Convert.ToSingle(seg.PointAtStart.Y),
                      Convert.ToSingle(seg.PointAtEnd.X), Convert.ToSingle(seg.PointAtEnd.Y)
                     );
                }
            }

            return path;
        }

        #endregion methods
    }
}
