/*
 * Draws a square root distribution graph through an origin grip O and a shape grip G. ValueAt
 * scales √|t−Ox| so that the curve passes through G. It mirrors the curve to the other side of O,
 * so it runs through both sides of the origin. Moving grips copies their positions back into the
 * fields. Dashed guide lines mark the origin's x and y. Grips sharing the same x make the graph
 * invalid.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.GUI;

namespace Grasshopper.Kernel.Graphs
{
    /// <summary>
    /// Provides the implementation for a square root distribution graph.
    /// </summary>
    public class GH_SquareRootGraph : GH_AbstractGraph
    {

        #region variables
        /// <summary>
        /// O is where the curve starts. By default it is the corner (0, 0).
        /// </summary>
        double Ox = 0.0; double Oy = 0.0;
        /// <summary>
        /// G is the grip the curve must pass through. By default it sits exactly on √t at t = 0.5.
        /// </summary>
        double Gx = 0.5; double Gy = Math.Sqrt(0.5);
        #endregion

        #region constructors
        /// <summary>
        /// Create a new square root distribution curve.
        /// </summary>
        public GH_SquareRootGraph() : base("Square Root", "Square root distribution")
        {
        }
        #endregion

        #region evaluators
        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            return new GH_SquareRootGraph() { Ox = Ox, Oy = Oy, Gx = Gx, Gy = Gy };
        }

        /// <summary>
        /// Computes the value of the square root distribution function.
        /// </summary>
        public override double ValueAt(double t)
        {
            double dx = Gx - Ox;
            double dy = Gy - Oy;

            // With both grips at the same height the curve is the flat line y = Oy. This is
            // checked before dx, so equal grips give Oy and not NaN.
            if (dy == 0)
            {

                return Oy;
            }

            // With no horizontal offset the scale cannot be worked out, so NaN is returned.
            if (dx == 0)
            {
                return double.NaN;
            }

            t = t - Ox;

            // s1 carries the sign of dy, so a G below O turns the curve downward. Default: √0.5 /
            // √0.5 = 1.
            double s1 = dy / Math.Sqrt(Math.Abs(dx));
            // Default example: t = 0.25 gives s2 = 1 · √0.25 = 0.5.
            double s2 = s1 * Math.Sqrt(Math.Abs(t));

            // Points on G's side of O go up from Oy, and points on the other side are mirrored
            // below it. At t = Ox, Sign(0) differs from Sign(dx), which yields Oy − 0 = Oy.
            if (Math.Sign(t) == Math.Sign(dx))
                s2 = Oy + s2;
            else
                s2 = Oy - s2;

            return s2;
        }
        #endregion

        #region Grips

        protected override void CreateGrips()
        {
            ClearGrips();
            // Grip 0 is O and grip 1 is G. UpdateEquation reads them back in this order.
            AddGrip(new GH_GraphGrip(Ox, Oy));
            AddGrip(new GH_GraphGrip(Gx, Gy));
        }

        protected override void UpdateEquation()
        {
            Ox = Grips[0].X;
            Oy = Grips[0].Y;
            Gx = Grips[1].X;
            Gy = Grips[1].Y;
        }

        #endregion

        #region properties

        public override bool IsValid
        {
            get
            {
                return Gx != Ox;
            }
        }
        public override GH_GraphDrawInstruction Draw_PreRenderGraph(Graphics g, GH_GraphContainer cnt)
        {
            int x0 = Convert.ToInt32(cnt.ToRegionBox_x(Ox));
            int y0 = Convert.ToInt32(cnt.ToRegionBox_y(Oy));

            // A faint dashed pen draws one vertical and one horizontal guide line through the
            // origin grip.
            Pen lit = new Pen(Color.FromArgb(80, Color.Black));
            lit.DashPattern = new float[] { 2, 2 };

            g.DrawLine(lit, x0, cnt.Region.Top, x0, cnt.Region.Bottom);
            g.DrawLine(lit, cnt.Region.Left, y0, cnt.Region.Right, y0);

            lit.Dispose();

            return GH_GraphDrawInstruction.none;
        }

        public override Guid GraphTypeID
        {
            get { return new Guid("{E0FD87E8-918F-4f9b-8388-FBED08D07367}"); }
        }

        public override Image Icon_16x16
        {
            get { return Grasshopper.Resources.Res_ContextMenu.Graph_SquareRoot_16x16; }
        }
        #endregion

        #region serialization
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("Ox", Ox);
            writer.SetDouble("Oy", Oy);
            writer.SetDouble("Gx", Gx);
            writer.SetDouble("Gy", Gy);
            return true;
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Grips are cleared first and rebuilt after loading, so they match the loaded values.
            ClearGrips();

            Ox = reader.GetDouble("Ox");
            Oy = reader.GetDouble("Oy");
            Gx = reader.GetDouble("Gx");
            Gy = reader.GetDouble("Gy");

            CreateGrips();

            return true;
        }
        #endregion

    }
}
