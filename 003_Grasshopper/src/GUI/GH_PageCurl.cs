/*
 * Models a page curl from an anchor point and a tip point in canvas coordinates. The constructor
 * clamps the tip and solves every construction point once. Each path and brush property then
 * builds a new GraphicsPath or Brush from those stored points, which the caller owns and must
 * dispose. The curl surface, its edge, the shadow it casts and the uncovered background all come
 * from the same two arc "feet". These feet join the horizontal and vertical lines through the
 * anchor to the tip.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Point = System.Drawing.Point;

using Grasshopper;
using Grasshopper.Kernel;

using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
    public class GH_PageCurl
    {

        #region fields

        private Point3d A = Point3d.Unset; // curl anchor
        private Point3d B = Point3d.Unset; // curl tip
        private Point3d M = Point3d.Unset; // midpoint between anchor and tip
        private Point3d F0 = Point3d.Unset; // base of arc 0
        private Point3d K0 = Point3d.Unset; // mid point at transition of foot 0
        private Point3d X0 = Point3d.Unset; // base point of arc 0 on the x-axis
        private Point3d Y0 = Point3d.Unset; // contact point of arc 0 and x-axis
        private Point3d S0 = Point3d.Unset; // shadow transition reference
        private Point3d B0 = Point3d.Unset; // background shadow start
        private Vector3d T0 = Vector3d.Unset; // curl 0 foot tangent (helper vector)

        private Point3d F1 = Point3d.Unset; // base of arc 1
        private Point3d K1 = Point3d.Unset; // mid point at transition of foot 1
        private Point3d X1 = Point3d.Unset; // base point of arc 1 on the y-axis
        private Point3d Y1 = Point3d.Unset; // contact point of arc 1 and y-axis
        private Point3d S1 = Point3d.Unset; // shadow transition reference
        private Point3d B1 = Point3d.Unset; // background shadow start
        private Vector3d T1 = Vector3d.Unset; // curl 1 foot tangent (helper vector)

        #endregion

        #region construction
        /// <summary>
        /// Construct a new page curl based on an anchor point and a tip point in canvas coordinates.
        /// The tip is kept at least one unit beyond the anchor in both directions.
        /// </summary>
        /// <param name="anchor">Point on front plane, when not curled.</param>
        /// <param name="tip">Tip of the curl.</param>
        public GH_PageCurl(Point anchor, Point tip)
        {
            // Clamping keeps B - A nonzero on both axes, so the perpendicular bisector is never
            // parallel to either axis line. For example, anchor (10,10) and tip (5,30) give tip
            // (11,30).
            tip.X = Math.Max(tip.X, anchor.X + 1);
            tip.Y = Math.Max(tip.Y, anchor.Y + 1);
            A = new Point3d(anchor.X, anchor.Y, 0.0);
            B = new Point3d(tip.X, tip.Y, 0.0);

            // A failed solve is swallowed, so fields set before the failure keep their values and
            // the rest stay Unset, and the properties still draw from whatever is stored.
            try
            {
                SolveCurlGeometry();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region geometry solvers

        /// <summary>
        /// Example with A=(0,0), B=(10,10): M=(5,5), the bisector is x+y=10, so X0=(10,0) and
        /// X1=(0,10). That gives F0=(10,9), F1=(9,10), Y0=(19,0) and Y1=(0,19). The "axes" are the
        /// horizontal and vertical lines through A, not the canvas origin.
        /// </summary>
        void SolveCurlGeometry()
        {
            // 1. A, B (input), M = (A+B)/2
            M = (A + B) / 2.0;

            // 2. Base points X0 and X1 where the perpendicular bisector of A-B crosses the axes
            var v = B - A;
            // Rotating v by 90 degrees gives the direction of the perpendicular bisector through
            // M.
            var n = new Vector3d(-v.Y, v.X, 0.0);
            var mid_line = new Line(M, n);
            var xaxis = new Line(A, Vector3d.XAxis);
            var yaxis = new Line(A, Vector3d.YAxis);
            X0 = LLX(xaxis, mid_line);
            X1 = LLX(yaxis, mid_line);

            // 3. Arc feet near the tip
            F0 = B + 0.1 * (X0 - B);
            // Each foot lies a tenth of the way from the tip toward its base point.
            F1 = B + 0.1 * (X1 - B);

            // 4. Contact points
            Y0 = X0 + X0.DistanceTo(F0) * Vector3d.XAxis;
            // Y1 is as far from X1 along the axis as F1 is, so each foot arc spans the same
            // distance on both sides of its base point.
            Y1 = X1 + X1.DistanceTo(F1) * Vector3d.YAxis;

            // 5. Define Arcs
            var A0 = new Arc(Y0, -Vector3d.XAxis, F0);
            var A1 = new Arc(Y1, -Vector3d.YAxis, F1);

            // 6. Find optimum transition points
            SolveAATT(A0, A1, ref K0, ref K1);

            var primarytangent = new Line(K0, K1);
            var n2 = primarytangent.UnitTangent;
            n2.Rotate(0.5 * Math.PI, Vector3d.ZAxis);
            // The fold line is shifted sideways by three quarters of B's unsigned distance to it,
            // and the shifted line's axis crossings become B0 and B1.
            n2 *= 0.75 * primarytangent.DistanceTo(B, false);
            primarytangent.Transform(Transform.Translation(n2));

            B0 = LLX(primarytangent, xaxis);
            B1 = LLX(primarytangent, yaxis);

            // 7. Find shadow boundaries
            T0 = A0.TangentAt(A0.ClosestParameter(K0));
            T1 = A1.TangentAt(A1.ClosestParameter(K1));
            // Shadow points lie CurlShadowSize beyond each contact point; in the example
            // |AB|≈14.14, so S0≈(20.41,0).
            S0 = Y0 + CurlShadowSize * Vector3d.XAxis;
            S1 = Y1 + CurlShadowSize * Vector3d.YAxis;

            // 8. Rectify
            if (X0.DistanceTo(Y0) > X1.DistanceTo(Y1))
            {
                var sl = new Line(S1, K0 - K1);
                S0 = LLX(xaxis, sl);
            }
            else
            {
                var sl = new Line(S0, K1 - K0);
                S1 = LLX(yaxis, sl);
            }
        }

        static void SolveAATT(Arc A0, Arc A1, ref Point3d K0, ref Point3d K1)
        {
            // Arc midpoints are the fallback result and also the reference for choosing between
            // the two tangents.
            K0 = A0.MidPoint;
            K1 = A1.MidPoint;

            // With near-equal radii the two common tangents are almost parallel to the centre
            // line, and C would be far away or undefined, so the midpoints are kept.
            if (Math.Abs(A0.Radius - A1.Radius) < 0.1)
                return;

            var M0 = A0.Center + A0.Radius * Vector3d.YAxis;
            var M1 = A1.Center + A1.Radius * Vector3d.YAxis;
            // M0 and M1 sit one radius from their centres in the same direction, so the line
            // through them meets the centre line at the external similitude centre C.
            var C = LLX(new Line(A0.Center, A1.Center), new Line(M0, M1));

            var D = C.DistanceTo(A0.Center);
            var R = A0.Radius;
            // Rotating the centre-to-centre direction by ±asin(R/D) about C gives the two external
            // common tangents, since a tangent from C lies at that angle to the line through C and
            // a centre.
            var a = Math.Asin(R / D);

            var v0 = A1.Center - A0.Center;
            var v1 = A1.Center - A0.Center;
            v0.Rotate(a, Vector3d.ZAxis);
            v1.Rotate(-a, Vector3d.ZAxis);

            var sl0 = new Line(C, v0);
            var sl1 = new Line(C, v1);

            // The foot of each centre's perpendicular on a tangent line is its touching point on
            // that circle.
            var p0 = sl0.ClosestPoint(A0.Center, false);
            var p1 = sl0.ClosestPoint(A1.Center, false);
            var q0 = sl1.ClosestPoint(A0.Center, false);
            var q1 = sl1.ClosestPoint(A1.Center, false);

            var D0 = p0.DistanceTo(K0) + p1.DistanceTo(K1);
            var D1 = q0.DistanceTo(K0) + q1.DistanceTo(K1);

            // The tangent whose touching points are closer in sum to the arc midpoints wins.
            if (D0 < D1)
            {
                K0 = p0;
                K1 = p1;
            }
            else
            {
                K0 = q0;
                K1 = q1;
            }
        }

        static Point3d LLX(Line L0, Line L1)
        {
            double p, q;
            // Both lines are treated as infinite, and the midpoint of the two closest points is
            // returned, so near-misses still yield a single point.
            Rhino.Geometry.Intersect.Intersection.LineLine(L0, L1, out p, out q, 0, false);
            return 0.5 * ((L0.PointAt(p)) + (L1.PointAt(q)));
        }

        static PointF ToPt(Point3d pt)
        {
            // Z is dropped; all geometry lives in the z=0 plane.
            return new PointF(Convert.ToSingle(pt.X), Convert.ToSingle(pt.Y));
        }

        #endregion

        #region rendering

        /// <summary>
        /// Debug overlay that labels the construction points and draws the tip triangle, the fold
        /// and the foot connections.
        /// </summary>
        public void RenderTopology(Graphics g)
        {
            RenderTag(g, A, "A");
            RenderTag(g, B, "B");
            RenderTag(g, M, "M");
            RenderTag(g, X0, "X0");
            RenderTag(g, X1, "X1");
            RenderTag(g, Y0, "Y0");
            RenderTag(g, Y1, "Y1");
            RenderTag(g, K0, "K0");
            RenderTag(g, K1, "K1");
            RenderTag(g, F0, "F0");
            RenderTag(g, F1, "F1");

            var p = new Pen(Color.FromArgb(100, Color.DarkRed));

            g.DrawLine(p, ToPt(F1), ToPt(B));
            g.DrawLine(p, ToPt(B), ToPt(F0));
            g.DrawLine(p, ToPt(K0), ToPt(K1));
            g.DrawLine(p, ToPt(F0), ToPt(K0));
            g.DrawLine(p, ToPt(F1), ToPt(K1));
            g.DrawLine(p, ToPt(K1), ToPt(Y1));
            g.DrawLine(p, ToPt(K0), ToPt(Y0));
            p.Dispose();
        }

        void RenderTag(Graphics g, Point3d pt, string text)
        {
            var font = GH_FontServer.Small;
            var layout = g.MeasureString(text, font);
            // The label is centred on the point using its measured size.
            g.DrawString(text, font, Brushes.Black, Convert.ToSingle(pt.X - 0.5 * layout.Width), Convert.ToSingle(pt.Y - 0.5 * layout.Height));
        }

        /// <summary>
        /// Tip of the curl in canvas coordinates.
        /// </summary>
        public PointF CurlTip
        {
            get { return ToPt(B); }
        }

        /// <summary>
        /// Outline of the curled edge, in canvas coordinates.
        /// </summary>
        public GraphicsPath CurlEdge
        {
            get
            {
                var gp = new GraphicsPath();
                // The edge is open: arc from Y1 to F1, up to the tip, back to F0, then arc down to
                // Y0.
                GH_GraphicsUtil.AppendArc(Y1, F1, X1 - Y1, gp);
                gp.AddLine(ToPt(F1), ToPt(B));
                gp.AddLine(ToPt(B), ToPt(F0));
                GH_GraphicsUtil.AppendArc(F0, Y0, F0 - B, gp);
                return gp;
            }
        }

        /// <summary>
        /// Curl enclosure
        /// </summary>
        public GraphicsPath CurlPath
        {
            get
            {
                var gp = new GraphicsPath();
                // Closed outline of the lifted flap: arc K0 to F0, the triangle to the tip, arc F1
                // to K1, and the fold chord back to K0.
                GH_GraphicsUtil.AppendArc(K0, F0, T0, gp);
                gp.AddLine(ToPt(F0), ToPt(B));
                gp.AddLine(ToPt(B), ToPt(F1));
                GH_GraphicsUtil.AppendArc(F1, K1, F1 - B, gp);
                gp.AddLine(ToPt(K1), ToPt(K0));
                gp.CloseFigure();
                return gp;
            }
        }

        /// <summary>
        /// Curl surface colour
        /// </summary>
        public Brush CurlBrush
        {
            get
            {
                // A line through the tip parallel to S0-S1; the gradient runs from K0 to its
                // projection on that line.
                var primary_tangent = new Line(B, S0 - S1);
                var start = ToPt(K0);
                var end = ToPt(primary_tangent.ClosestPoint(K0, false));
                var b = new LinearGradientBrush(start, end, Color.FromArgb(210, 210, 210), Color.FromArgb(240, 240, 240));
                // The lighter grey peaks 30% of the way along, and TileFlipXY mirrors the ramp
                // beyond both ends.
                b.SetSigmaBellShape(0.3f);
                b.WrapMode = WrapMode.TileFlipXY;
                return b;
            }
        }

        double CurlShadowSize
        {
            // A tenth of the anchor-to-tip distance, used to push S0 and S1 beyond the contact
            // points.
            get { return 0.1 * A.DistanceTo(B); }
        }

        /// <summary>
        /// Path used for shadow rendering of corner curls.
        /// </summary>
        public GraphicsPath CurlShadowPath
        {
            get
            {
                var gp = new GraphicsPath();
                // Band between the fold and the S0-S1 line, closed along the feet from K0 to Y0
                // and Y1 to K1.
                GH_GraphicsUtil.AppendArc(K0, Y0, -T0, gp);
                gp.AddLine(ToPt(Y0), ToPt(S0));
                gp.AddLine(ToPt(S0), ToPt(S1));
                gp.AddLine(ToPt(S1), ToPt(Y1));
                GH_GraphicsUtil.AppendArc(Y1, K1, X1 - Y1, gp);
                gp.AddLine(ToPt(K1), ToPt(K0));
                gp.CloseFigure();
                return gp;
            }
        }

        /// <summary>
        /// Shadow cast on canvas by lifted page curl.
        /// </summary>
        public System.Drawing.Brush CurlShadowBrush
        {
            get
            {
                var primary_tan = new Line(K0, K1);
                var P0 = primary_tan.ClosestPoint(B, false);
                var secon_tan = new Line(S0, S1);
                var Q0 = secon_tan.ClosestPoint(B, false);

                // This local T0 hides the field of the same name. It is the unit step from the
                // fold projection P0 toward the shadow-line projection Q0, which is moved one unit
                // further.
                var T0 = Q0 - P0;
                T0.Unitize();
                Q0 += T0;

                // The gradient starts at Q0 mirrored through P0, runs from transparent to alpha
                // 150 black, and peaks midway at P0.
                var start = ToPt(P0 + (P0 - Q0));
                var end = ToPt(Q0);
                var b = new LinearGradientBrush(start, end, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(150, 0, 0, 0));
                b.SetSigmaBellShape(0.5f);
                b.WrapMode = WrapMode.TileFlipXY;
                return b;
            }
        }

        /// <summary>
        /// Path used for rendering background object (i.e. canvas surface, or shadow cast on canvas by object)
        /// </summary>
        public GraphicsPath BackgroundPath
        {
            get
            {
                var gp = new GraphicsPath();
                // Region from the anchor along both axis lines to the contact points, then through
                // the feet to the tip.
                gp.AddLine(ToPt(A), ToPt(Y0));
                GH_GraphicsUtil.AppendArc(Y0, F0, A - Y0, gp);
                gp.AddLine(ToPt(F0), ToPt(B));
                gp.AddLine(ToPt(B), ToPt(F1));
                GH_GraphicsUtil.AppendArc(F1, Y1, F1 - B, gp);
                gp.AddLine(ToPt(Y1), ToPt(A));
                gp.CloseFigure();
                return gp;
            }
        }

        /// <summary>
        /// Path used for rendering shadow under the curl.
        /// </summary>
        public GraphicsPath BackgroundShadowPath
        {
            get
            {
                var gp = new GraphicsPath();
                // Region bounded by the shifted fold line B0-B1, the axes up to the contact
                // points, and the foot arcs to K0 and K1.
                gp.AddLine(ToPt(B1), ToPt(B0));
                gp.AddLine(ToPt(B0), ToPt(Y0));
                GH_GraphicsUtil.AppendArc(Y0, K0, X0 - Y0, gp);
                gp.AddLine(ToPt(K0), ToPt(K1));
                GH_GraphicsUtil.AppendArc(K1, Y1, -T1, gp);
                gp.AddLine(ToPt(Y1), ToPt(B1));
                gp.CloseFigure();
                return gp;
            }
        }

        public Brush BackgroundShadowBrush
        {
            get
            {
                var primary_tan = new Line(B0, B1);

                PointF startb;
                PointF endb;
                // The ramp runs toward whichever contact point lies farther from the B0-B1 line,
                // so the longer side sets the fade length.
                if (primary_tan.DistanceTo(Y0, false) > primary_tan.DistanceTo(Y1, false))
                {
                    startb = ToPt(primary_tan.ClosestPoint(Y0, false));
                    endb = ToPt(Y0);
                }
                else
                {
                    startb = ToPt(primary_tan.ClosestPoint(Y1, false));
                    endb = ToPt(Y1);
                }

                var b = new LinearGradientBrush(startb, endb, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(150, 0, 0, 0));
                b.WrapMode = WrapMode.TileFlipXY;
                return b;
            }
        }

        public GraphicsPath CurlInterior
        {
            get
            {
                var gp = new GraphicsPath();
                gp.AddLine(ToPt(A), ToPt(Y0));
                // Same outline as BackgroundPath, except the first arc starts along X0 - Y0 rather
                // than A - Y0.
                GH_GraphicsUtil.AppendArc(Y0, F0, X0 - Y0, gp);
                gp.AddLine(ToPt(F0), ToPt(B));
                gp.AddLine(ToPt(B), ToPt(F1));
                GH_GraphicsUtil.AppendArc(F1, Y1, F1 - B, gp);
                gp.AddLine(ToPt(Y1), ToPt(A));
                gp.CloseFigure();
                return gp;
            }
        }

        #endregion
    }
}
