/*
 * Solves a triangle from whichever of its three angles and three edge lengths are known, and
 * exposes that solver as Grasshopper components with hand-drawn diagrams. Trig keeps the six
 * measures as doubles, with NaN meaning unknown. Validate reports impossible input and wraps
 * angles into one turn. SolveAll then keeps applying the angle sum, the cosine rule,
 * two-sides-and-included-angle and the sine rule until nothing more can be filled. Each component
 * reads its inputs, converting degrees to radians, builds a Trig, and only runs SolveAll if
 * Validate returned no messages; it then outputs whatever became known. The attribute classes
 * reserve a fixed 125 by 100 panel and draw the labelled triangle, washing it out with white as
 * the canvas zooms out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Point = System.Drawing.Point;

using Rhino.Geometry;

using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;

namespace XformComponents
{
    /// <summary>
    /// Holds one triangle's angles A, B, C and edges P, Q, R. The cosine-rule formulas pair each
    /// angle with the edge opposite it: A with P, B with Q, C with R. So C is the angle between
    /// edges P and Q.
    /// </summary>
    public class Trig
    {
        /// <summary>
        /// Pi is the angle sum of any triangle and is used by Validate and SolveAnglesFromAngles.
        /// TwoPi bounds the angle wrapping, and HalfPi is the target of the right-angle tests.
        /// </summary>
        const double Pi = 3.14159265358979323846264338327950288419716939937510;
        const double TwoPi = 2d * Math.PI;
        const double HalfPi = Math.PI / 2;

        /// <summary>
        /// Every measure starts as NaN, which the Is* properties read as unknown, so callers set
        /// only the values they have.
        /// </summary>
        public Trig()
        {
            A = double.NaN;
            B = double.NaN;
            C = double.NaN;
            P = double.NaN;
            Q = double.NaN;
            R = double.NaN;
        }

        /// <summary>
        /// Pass double.NaN for any measure that is not known. Values are stored as given, and
        /// nothing is checked until Validate runs.
        /// </summary>
        public Trig(double a, double b, double c, double p, double q, double r)
        {
            A = a;
            B = b;
            C = c;
            P = p;
            Q = q;
            R = r;
        }

        /// <summary>
        /// Validates that the values provided are valid. Possibly trims the A, B and C values into a valid range if possible.
        /// </summary>
        /// <returns>An array of error messages, empty if no errors are found.</returns>
        public string[] Validate()
        {
            // Every failed rule adds its own message rather than stopping at the first one, so a
            // caller can show all problems at once. Note that Validate also changes A, B and C as
            // it wraps them.
            var messages = new List<string>();

            // Only a known length is tested. NaN fails both comparisons anyway, and the Is check
            // makes that explicit.
            if (IsP && P == 0) messages.Add("P edge length is set to zero which precludes a valid triangle.");
            if (IsP && P < 0) messages.Add("P edge length is negative which precludes a valid triangle.");

            if (IsQ && Q == 0) messages.Add("Q edge length is set to zero which precludes a valid triangle.");
            if (IsQ && Q < 0) messages.Add("Q edge length is negative which precludes a valid triangle.");

            if (IsR && R == 0) messages.Add("R edge length is set to zero which precludes a valid triangle.");
            if (IsR && R < 0) messages.Add("R edge length is negative which precludes a valid triangle.");

            // Applies the triangle inequality only when all three edges are known. The comparison
            // is strict, so a flat triangle such as 2, 1, 1 passes without a message.
            if (IsPQR)
            {
                if (P > Q + R) messages.Add("P edge length is larger than Q and R combined, which precludes a valid triangle.");
                if (Q > P + R) messages.Add("Q edge length is larger than P and R combined, which precludes a valid triangle.");
                if (R > P + Q) messages.Add("R edge length is larger than P and Q combined, which precludes a valid triangle.");
            }

            // Wraps alpha by whole turns into 0..2π, so the checks below see a single
            // representation. For example, -π/2 gains 2π and becomes 3π/2; the pairwise sum check
            // then rejects it whenever another angle is known.
            if (IsA)
            {
                while (A < 0) A += TwoPi;
                while (A > TwoPi) A -= TwoPi;
            }

            if (IsB)
            {
                while (B < 0) B += TwoPi;
                while (B > TwoPi) B -= TwoPi;
            }

            // Gamma is wrapped like alpha and beta, but the upper bound is exclusive here. Exactly
            // 2π therefore becomes 0 and is then reported by the zero-angle check.
            if (IsC)
            {
                while (C < 0) C += TwoPi;
                while (C >= TwoPi) C -= TwoPi;
            }

            // The zero tests run after wrapping, so an input of -2π for beta wraps to 0 and is
            // reported here.
            if (IsA && A == 0) messages.Add("Alpha angle is set to zero which precludes a valid triangle.");
            if (IsB && B == 0) messages.Add("Beta angle is set to zero which precludes a valid triangle.");
            if (IsC && C == 0) messages.Add("Gamma angle is set to zero which precludes a valid triangle.");

            // With all three angles given, their sum must match π within 1e-12 radians. For
            // example, 1, 1 and 1 radian sum to 3, which is about 0.14 short, so a warning is
            // added.
            if (IsABC)
            {
                double test = Math.Abs(Pi - (A + B + C));
                if (test > 1e-12) messages.Add("Alpha, Beta and Gamma angles do not sum up to Pi, which precludes a valid triangle.");
            }
            else
            {
                // With fewer than three angles known, only the pairs can be tested. A pair summing
                // to exactly π passes, even though the third angle would then be zero.
                if (IsA && IsB && A + B > Pi) messages.Add("Alpha and Beta angles sum up to more than Pi, which precludes a valid triangle.");
                if (IsA && IsC && A + C > Pi) messages.Add("Alpha and Gamma angles sum up to more than Pi, which precludes a valid triangle.");
                if (IsB && IsC && B + C > Pi) messages.Add("Beta and Gamma angles sum up to more than Pi, which precludes a valid triangle.");
            }

            return messages.ToArray();
        }

        // R
        // | \
        // |  \
        // a   c
        // |    \
        // |     \
        // --b-----Q
        public static void SolveTriangle(ref double a, ref double b, ref double c, ref double p, ref double q, ref double r)
        {
            // Copies the caller's values into a fresh instance, solves, and writes every value
            // back. Values that can't be resolved come back as NaN. Validate is not called on this
            // path, so wrapping does not happen and exceptions from SolveAnglesFromEdges reach the
            // caller.
            var trig = new Trig();
            trig.A = a;
            trig.B = b;
            trig.C = c;
            trig.P = p;
            trig.Q = q;
            trig.R = r;

            // The true/false result is not used. Callers tell success apart by testing the
            // returned values for NaN.
            trig.SolveAll();

            a = trig.A;
            b = trig.B;
            c = trig.C;
            p = trig.P;
            q = trig.Q;
            r = trig.R;
        }

        /// <summary>
        /// Alpha 
        /// </summary>
        public double A { get; set; }

        /// <summary>
        /// Beta 
        /// </summary>
        public double B { get; set; }

        /// <summary>
        /// Gamma 
        /// </summary>
        public double C { get; set; }

        /// <summary>
        /// P edge length.
        /// </summary>
        public double P { get; set; }

        /// <summary>
        /// Q edge length.
        /// </summary>
        public double Q { get; set; }

        /// <summary>
        /// R edge length.
        /// </summary>
        public double R { get; set; }

        /// <summary>
        /// IsA is true if alpha is known.
        /// </summary>
        public bool IsA { get { return !double.IsNaN(A); } }

        /// <summary>
        /// IsB is true if beta is known.
        /// </summary>
        public bool IsB { get { return !double.IsNaN(B); } }

        /// <summary>
        /// IsC is true if gamma is known.
        /// </summary>
        public bool IsC { get { return !double.IsNaN(C); } }

        /// <summary>
        /// IsA right is true if Angle A is Pi/2 (within 64 bit resolution)
        /// </summary>
        public bool IsARight { get {
                // The 1e-64 tolerance is far below the spacing of doubles near π/2, so in practice
                // only an exact match with HalfPi counts as right.
                if (double.IsNaN(A)) return false;
                var ad = Math.Abs(A - HalfPi);
                return ad < 1e-64;
        } }

        /// <summary>
        /// IsB right is true if Angle B is Pi/2 (within 64 bit resolution)
        /// </summary>
        public bool IsBRight { get {
                if (double.IsNaN(B)) return false;
                var ad = Math.Abs(B - HalfPi);
                return ad < 1e-64;
        } }

        /// <summary>
        /// IsC right is true if Angle C is Pi/2 (within 64 bit resolution)
        /// </summary>
        public bool IsCRight { get {
                if (double.IsNaN(C)) return false;
                var ad = Math.Abs(C - HalfPi);
                return ad < 1e-64;
        } }

        /// <summary>
        /// IsP is true if P length is known.
        /// </summary>
        public bool IsP { get { return !double.IsNaN(P); } }
        
        /// <summary>
        /// IsQ is true if Q length is known.
        /// </summary>
        public bool IsQ { get { return !double.IsNaN(Q); } }

        /// <summary>
        /// IsR is true if R length is known.
        /// </summary>
        public bool IsR { get { return !double.IsNaN(R); } }

        /// <summary>
        /// IsAll is true if all six measures have been resolved (or were given).
        /// </summary>
        public bool IsAll { get { return IsABC && IsPQR; } }
        /// <summary>
        /// IsABC and IsPQR are all-known tests for one group each. IsAll combines them, and
        /// SolveAll uses all three to decide which solvers to try.
        /// </summary>
        public bool IsABC { get { return IsA && IsB && IsC; } }
        public bool IsPQR { get { return IsP && IsQ && IsR; } }

        /// <summary>
        /// Attempts to resolve all the measures in the triangle. Measures that can't be resolved will still equal <see cref="double.NaN"/>.
        /// </summary>
        /// <returns>True if all values are resolved.</returns>
        public bool SolveAll()
        {
            // Each pass tries the solvers in a fixed order. Any step that reports it filled a
            // value restarts the pass from the top, so cheaper steps get first use of new data.
            while (true)
            {
                // Stops as soon as all six measures are known. This is the only way to return
                // true.
                if (IsAll) return true;

                // Angles are tried first. An angle found from the other two can then feed the edge
                // solvers on the next pass.
                if (!IsABC)
                {
                    if (SolveAnglesFromAngles()) continue;
                    if (SolveAnglesFromEdges()) continue;
                }

                // SolveEdgesFromPartial comes before the sine rule. It needs two edges plus the
                // angle between them, and that can be true even when no angle is paired with its
                // opposite edge.
                if (!IsPQR)
                {
                    if (SolveEdgesFromPartial()) continue;
                    if (SolveEdgesFromSineRule()) continue;
                }
                // Reached only when no solver made progress, leaving the remaining measures NaN.
                break;
            }

            return false;
        }

        /// <summary>
        /// Angle A' = 180 - (B+C)
        /// </summary>
        bool SolveAnglesFromAngles()
        {
            // Needs exactly two known angles. For example, B = π/3 and C = π/2 give A = π − 5π/6 =
            // π/6.
            if (!IsA && IsB && IsC)
            {
                A = Pi - (B + C);
                return true;
            }
            if (IsA && !IsB && IsC)
            {
                B = Pi - (A + C);
                return true;
            }
            if (IsA && IsB && !IsC)
            {
                C = Pi - (A + B);
                return true;
            }

            //does not solve if 2 angles are missing
            return false;
        }

        /// <summary>
        /// Angle A' = cos^-1(([Q^2 + R^2 - P^2]/[2*Q*R])
        /// </summary>
        bool SolveAnglesFromEdges()
        {
            // The cosine rule needs all three edges, so with fewer it fills nothing.
            if (!IsPQR) return false;

            bool solved = false;

            if (!IsA)
            {
                // This is the cosine rule for the angle opposite P. For example, Q = 3, R = 4 and
                // P = 5 give (9 + 16 − 25) / 24 = 0, and Acos(0) = π/2.
                var c = (Q * Q + R * R - P * P) / (2 * Q * R);
                // A ratio outside −1..1 has no arc cosine, so edge lengths that cannot close into
                // a triangle throw instead of producing NaN. SolveAll does not catch this
                // exception.
                if (c < -1 || c > 1) throw new InvalidOperationException("The edge lengths do not represent a valid triangle");
                A = Math.Acos(c);
                solved = true;
            }
            if (!IsB)
            {
                var c = (P * P + R * R - Q * Q) / (2 * P * R);
                if (c < -1 || c > 1) throw new InvalidOperationException("The edge lengths do not represent a valid triangle");
                B = Math.Acos(c);
                solved = true;
            }
            if (!IsC)
            {
                var c = (P * P + Q * Q - R * R) / (2 * P * Q);
                if (c < -1 || c > 1) throw new InvalidOperationException("The edge lengths do not represent a valid triangle");
                C = Math.Acos(c);
                solved = true;
            }

            //return true if we solved something
            return solved;
        }

        /// <summary>
        /// Edge P / Sin(A') = Q / Sin(B') = R / Sin(C')
        /// </summary>
        bool SolveEdgesFromSineRule()
        {
            // The sine rule needs one angle paired with its opposite edge. That pair fixes the
            // common ratio sin(angle)/edge, which every other pair shares.
            double commonDivisor;

            //first we need to find at least one complete ratio
            if (IsA && IsP) commonDivisor = Math.Sin(A) / P;
            else if (IsB && IsQ) commonDivisor = Math.Sin(B) / Q;
            else if (IsC && IsR) commonDivisor = Math.Sin(C) / R;
            else return false;

            // A zero sine would make every division below infinite, so the step gives up instead.
            if (commonDivisor == 0) return false;

            bool solved = false;

            // Only edges whose opposite angle is known can be filled. For example, with A = π/2
            // and P = 5 the ratio is 0.2, and a B whose sine is 0.6 gives Q = 0.6 / 0.2 = 3.
            if (!IsP && IsA)
            {
                P = Math.Sin(A) / commonDivisor;
                solved = true;
            }
            if (!IsQ && IsB)
            {
                Q = Math.Sin(B) / commonDivisor;
                solved = true;
            }
            if (!IsR && IsC)
            {
                R = Math.Sin(C) / commonDivisor;
                solved = true;
            }

            return solved;
        }

        /// <summary>
        /// Finds the third edge from two edges and the angle between them by building the triangle
        /// in the XY plane rather than using a formula.
        /// </summary>
        bool SolveEdgesFromPartial()
        {
            //if we have two edges and the angle between them, we can fix remaining edge
            var solved = false;
            if (!IsP && IsQ && IsR && IsA)
            {
                // One known edge lies along the x axis. The other starts on the x axis and is
                // rotated about the origin by the included angle; the distance between their tips
                // is the missing edge.
                var p0 = new Point3d(Q, 0, 0);
                var p1 = new Point3d(R, 0, 0);
                // For example, Q = 3, R = 4 and A = π/2 put p0 at (3,0,0) and rotate p1 to
                // (0,4,0), so P comes out as 5.
                p1.Transform(Transform.Rotation(A, Point3d.Origin));
                P = p0.DistanceTo(p1);
                solved = true;
            }
            if (!IsQ && IsP && IsR && IsB)
            {
                var p0 = new Point3d(P, 0, 0);
                var p1 = new Point3d(R, 0, 0);
                p1.Transform(Transform.Rotation(B, Point3d.Origin));
                Q = p0.DistanceTo(p1);
                solved = true;
            }
            if (!IsR && IsP && IsQ && IsC)
            {
                var p0 = new Point3d(P, 0, 0);
                var p1 = new Point3d(Q, 0, 0);
                p1.Transform(Transform.Rotation(C, Point3d.Origin));
                R = p0.DistanceTo(p1);
                solved = true;
            }

            return solved;
        }

    }

    /// <summary>
    /// Draws the right-triangle component as a capsule around a fixed diagram. In the diagram, P
    /// and Q are the legs and R is the hypotenuse.
    /// </summary>
    public class RightTriangleTrigAttributes : GH_ComponentAttributes
    {

        public RightTriangleTrigAttributes(RightTriangleTrig owner) :
            base(owner)
        {
        }


        /// <summary>
        /// Sets up a fixed inner panel and lets the base class place the parameter grips around it.
        /// The overall Bounds are then derived from that panel.
        /// </summary>
        protected override void Layout()
        {
            // Rounds the pivot to whole pixels so the panel and its lines do not land between
            // pixels.
            Pivot = GH_Convert.ToPoint(Pivot);
            // The panel size is fixed at 125 by 100. The pixel offsets used in Render assume this
            // size.
            m_innerBounds = new RectangleF(Pivot.X, Pivot.Y, 125, 100);

            // Layout all proxy params on their respective sides:
            LayoutInputParams(Owner, m_innerBounds);
            LayoutOutputParams(Owner, m_innerBounds);

            // This will produce a 'capsule' layout where the parameters and preview are
            // all nicely aligned in a single component.
            Bounds = LayoutBounds(Owner, m_innerBounds);
        }


        // Changes
        // -------
        // Renders a custom image in the backdrop.
        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            // Only the objects channel gets the custom drawing. Other channels, such as wires,
            // keep the default rendering.
            if (channel != Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            // Draw the default component capsule. Use false, false to disable custom wires and icon display.
            RenderComponentCapsule(canvas, graphics, true, false, false, true, true, true);

            // All drawing below is clipped to no area in particular. It is positioned from this
            // integer rectangle, which matches the bounds set in Layout.
            var rect = GH_Convert.ToRectangle(m_innerBounds);

            graphics.FillRectangle(Brushes.White, rect);
            // The diagram is skipped entirely once ZoomFadeLow reaches 0, leaving only the white
            // panel.
            if (Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow > 0)
            {
                var inner = rect;
                inner.Inflate(-10, -10);

                // The corners are bottom-left, bottom-right and top-right, so the right angle sits
                // at p1. That matches gamma being fixed at π/2 between edges P and Q.
                var p0 = new Point(inner.Left, inner.Bottom);
                var p1 = new Point(inner.Right, inner.Bottom);
                var p2 = new Point(inner.Right, inner.Top);
                // The edge labels start at the midpoints of the edges: P on the bottom leg, Q on
                // the right leg and R on the hypotenuse.
                var P = new Point((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);
                var Q = new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
                var R = new Point((p0.X + p2.X) / 2, (p0.Y + p2.Y) / 2);
                // P is nudged 15 pixels right and Q 10 pixels down, presumably to keep the dots
                // clear of the angle arcs. Only the offsets themselves are certain from the code.
                P.Offset(15, 0);
                Q.Offset(0, 10);

                var sz = 14;
                // A Rectangle is built from its top-left corner, so each 14-pixel dot rectangle is
                // then shifted back by 7 pixels to centre it on its label point.
                var rP = new Rectangle(P, new Size(sz, sz));
                var rQ = new Rectangle(Q, new Size(sz, sz));
                var rR = new Rectangle(R, new Size(sz, sz));
                rP.Offset(-sz / 2, -sz / 2);
                rQ.Offset(-sz / 2, -sz / 2);
                rR.Offset(-sz / 2, -sz / 2);

                var a = new Point(p2.X - 10, p2.Y + 23);
                var b = new Point(p0.X + 28, p0.Y - 8);

                // Each arc rectangle starts as a 2 by 2 box centred on a corner and is then
                // inflated by 20 or 18 pixels per side, which gives arcs with radii of 21 and 19.
                var rA = new Rectangle(p0.X - 1, p0.Y - 1, 2, 2);
                var rB = new Rectangle(p2.X - 1, p2.Y - 1, 2, 2);
                rA.Inflate(20, 20);
                rB.Inflate(18, 18);

                var pen = new Pen(Color.Black, 3);
                pen.LineJoin = LineJoin.Round;

                graphics.DrawPolygon(pen, new Point[] { p0, p1, p2, p0 });
                pen.Dispose();

                graphics.DrawArc(Pens.Black, rA, 323, 37);
                graphics.DrawArc(Pens.Black, rB, 90, 53);

                // These two 8-pixel strokes draw the square right-angle marker inside corner p1.
                graphics.DrawLine(Pens.Black, p1.X - 8, p1.Y, p1.X - 8, p1.Y - 8);
                graphics.DrawLine(Pens.Black, p1.X - 8, p1.Y - 8, p1.X, p1.Y - 8);

                graphics.FillEllipse(Brushes.Black, rP);
                graphics.FillEllipse(Brushes.Black, rQ);
                graphics.FillEllipse(Brushes.Black, rR);

                // At exactly 100 percent zoom the label text is moved down one pixel. All five
                // labels shift together.
                if (canvas.Viewport.Zoom == 1.0f)
                {
                    P.Offset(0, 1);
                    Q.Offset(0, 1);
                    R.Offset(0, 1);
                    a.Offset(0, 1);
                    b.Offset(0, 1);
                }

                GH_GraphicsUtil.RenderCenteredText(graphics, "P", GH_FontServer.Standard, Color.White, P);
                GH_GraphicsUtil.RenderCenteredText(graphics, "Q", GH_FontServer.Standard, Color.White, Q);
                GH_GraphicsUtil.RenderCenteredText(graphics, "R", GH_FontServer.Standard, Color.White, R);
                GH_GraphicsUtil.RenderCenteredText(graphics, "A", GH_FontServer.Standard, Color.Black, a);
                GH_GraphicsUtil.RenderCenteredText(graphics, "B", GH_FontServer.Standard, Color.Black, b);

                GH_GraphicsUtil.ShadowRectangle(graphics, rect, 10, 50);
            }

            // Adds a white wash with an alpha of 255 minus ZoomFadeLow. At 0 the panel is plain
            // white, and at 255 no wash is drawn.
            if (Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow < 255)
            {
                // To overlay a white rectangle with changing alpha, use Color.FromArgb
                Brush br = new SolidBrush(Color.FromArgb(255 - Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow, Color.White));
                graphics.FillRectangle(br, rect);
                br.Dispose();
            }
            // The border is drawn last, so it stays crisp above both the diagram and the wash.
            graphics.DrawRectangle(Pens.Black, rect);
        }
    }

    /// <summary>
    /// Solves a right triangle. The user supplies any of alpha, beta and the three edges, and gamma
    /// is always π/2.
    /// </summary>
    public class RightTriangleTrig : GH_Component
    {
        public RightTriangleTrig() :
            base("Right Trigonometry", "RTrig", "Right triangle trigonometry", "Maths", "Trig")
        {
        }

        public override void CreateAttributes()
        {
            var att = new RightTriangleTrigAttributes(this);
            m_attributes = att;
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.RightTriangleTrigonometry_24x24; }
        }

        public override GH_Exposure Exposure
        {
            // Combines two exposure flags, which places the component in the quarternary group and
            // marks it obscure.
            get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{E75D4624-8EE2-4067-AC8D-C56BDC901D83}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddAngleParameter("Alpha", "A", "Optional alpha angle", GH_ParamAccess.item);
            pManager.AddAngleParameter("Beta", "B", "Optional beta angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Optional length of P edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Optional length of Q edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Optional length of R edge", GH_ParamAccess.item);

            // Every input is optional, so any combination can be supplied. Unsupplied values stay
            // NaN and are left for the solver.
            for (int i = 0; i < 5; i++) pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Computed alpha angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("Beta", "B", "Computed beta angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Computed length of P edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Computed length of Q edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Computed length of R edge", GH_ParamAccess.item);
        }

        /// <summary>
        /// These flags cache each angle input's UseDegrees setting. BeforeSolveInstance refreshes
        /// them once per solution, before any SolveInstance call.
        /// </summary>
        bool _alphaDegrees;
        bool _betaDegrees;
        /// <summary>
        /// The cast assumes the first two inputs are number parameters. The angle parameters
        /// registered above must stay at indices 0 and 1.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            _alphaDegrees = ((Param_Number)Params.Input[0]).UseDegrees;
            _betaDegrees = ((Param_Number)Params.Input[1]).UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // NaN defaults matter here. An input that yields no data leaves its NaN in place, and
            // Trig reads NaN as unknown.
            double a = double.NaN;
            double b = double.NaN;
            double p = double.NaN;
            double q = double.NaN;
            double r = double.NaN;

            // The && only converts a value when it was actually read. A missing angle stays NaN
            // and is not passed through ToRadians.
            if (DA.GetData(0, ref a) && _alphaDegrees) a = Rhino.RhinoMath.ToRadians(a);
            if (DA.GetData(1, ref b) && _betaDegrees) b = Rhino.RhinoMath.ToRadians(b);
            DA.GetData(2, ref p);
            DA.GetData(3, ref q);
            DA.GetData(4, ref r);

            // Gamma is always passed as π/2, so Validate's angle checks apply. For example, alpha
            // 60° and beta 30° sum with gamma to π, but alpha 60° with beta 60° is rejected.
            var trig = new Trig(a, b, Math.PI / 2, p, q, r);

            // Any validation message turns into a warning, and the component stops there. No
            // outputs are set and SolveAll never runs.
            var messages = trig.Validate();
            if (messages.Length > 0)
            {
                foreach (var message in messages) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
                return;
            }

            // Outputs are written only for measures that became known. Values that can't be
            // resolved leave their outputs empty rather than NaN.
            trig.SolveAll();

            // Angle outputs are in radians whatever the input's degree setting, since Trig holds
            // only radians.
            if (trig.IsA) DA.SetData(0, trig.A);
            if (trig.IsB) DA.SetData(1, trig.B);
            if (trig.IsP) DA.SetData(2, trig.P);
            if (trig.IsQ) DA.SetData(3, trig.Q);
            if (trig.IsR) DA.SetData(4, trig.R);
        }
    }

    /// <summary>
    /// Draws the general triangle diagram. Each angle label A, B and C sits at the corner opposite
    /// edge P, Q and R respectively, matching the pairing used in Trig.
    /// </summary>
    public class TriangleTrigAttributes : GH_ComponentAttributes
    {

        public TriangleTrigAttributes(GH_Component owner) :
            base(owner)
        {
        }


        protected override void Layout()
        {
            Pivot = GH_Convert.ToPoint(Pivot);
            m_innerBounds = new RectangleF(Pivot.X, Pivot.Y, 125, 100);

            // Layout all proxy params on their respective sides:
            LayoutInputParams(Owner, m_innerBounds);
            LayoutOutputParams(Owner, m_innerBounds);

            // This will produce a 'capsule' layout where the parameters and preview are
            // all nicely aligned in a single component.
            Bounds = LayoutBounds(Owner, m_innerBounds);
        }


        // Changes
        // -------
        // Renders a custom image in the backdrop.
        protected override void Render(Grasshopper.GUI.Canvas.GH_Canvas canvas, Graphics graphics, Grasshopper.GUI.Canvas.GH_CanvasChannel channel)
        {
            if (channel != Grasshopper.GUI.Canvas.GH_CanvasChannel.Objects)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            // Draw the default component capsule. Use false, false to disable custom wires and icon display.
            RenderComponentCapsule(canvas, graphics, true, false, false, true, true, true);

            var rect = GH_Convert.ToRectangle(m_innerBounds);

            graphics.FillRectangle(Brushes.White, rect);
            if (Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow > 0)
            {
                var inner = rect;
                inner.Inflate(-10, -10);

                // The corners are a top corner 50 pixels from the right, a left corner 30 pixels
                // above the bottom, and the bottom-right corner. Together they make a scalene
                // shape with no right angle.
                var p0 = new Point(inner.Right - 50, inner.Top);
                var p1 = new Point(inner.Left, inner.Bottom - 30);
                var p2 = new Point(inner.Right, inner.Bottom);
                // Each edge label is the midpoint of the edge opposite its angle: P between p1 and
                // p2, Q between p0 and p2, and R between p0 and p1.
                var P = new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
                var Q = new Point((p0.X + p2.X) / 2, (p0.Y + p2.Y) / 2);
                var R = new Point((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2);

                var sz = 14;
                var rP = new Rectangle(P, new Size(sz, sz));
                var rQ = new Rectangle(Q, new Size(sz, sz));
                var rR = new Rectangle(R, new Size(sz, sz));
                rP.Offset(-sz / 2, -sz / 2);
                rQ.Offset(-sz / 2, -sz / 2);
                rR.Offset(-sz / 2, -sz / 2);

                // The angle labels are moved inward from their corners by fixed pixel offsets so
                // they sit inside the arcs drawn below.
                var a = new Point(p0.X - 1, p0.Y + 20);
                var b = new Point(p1.X + 20, p1.Y - 5);
                var c = new Point(p2.X - 20, p2.Y - 14);

                var rA = new Rectangle(p0.X - 1, p0.Y - 1, 2, 2);
                var rB = new Rectangle(p1.X - 1, p1.Y - 1, 2, 2);
                var rC = new Rectangle(p2.X - 1, p2.Y - 1, 2, 2);

                rA.Inflate(12, 12);
                rB.Inflate(14, 14);
                rC.Inflate(16, 16);

                var pen = new Pen(Color.Black, 3);
                pen.LineJoin = LineJoin.Round;

                graphics.DrawPolygon(pen, new Point[] { p0, p1, p2, p0 });
                pen.Dispose();

                // The arc start and sweep angles are in degrees, measured clockwise from the x
                // axis as GDI+ does. They are tuned by hand to the fixed corner positions.
                graphics.DrawArc(Pens.Black, rA, 60, 80);
                graphics.DrawArc(Pens.Black, rB, 360 - 40, 55);
                graphics.DrawArc(Pens.Black, rC, 198, 40);

                graphics.FillEllipse(Brushes.Black, rP);
                graphics.FillEllipse(Brushes.Black, rQ);
                graphics.FillEllipse(Brushes.Black, rR);

                if (canvas.Viewport.Zoom == 1.0f)
                {
                    P.Offset(0, 1);
                    Q.Offset(0, 1);
                    R.Offset(0, 1);
                    a.Offset(0, 1);
                    b.Offset(0, 1);
                    c.Offset(0, 1);
                }

                GH_GraphicsUtil.RenderCenteredText(graphics, "P", GH_FontServer.Standard, Color.White, P);
                GH_GraphicsUtil.RenderCenteredText(graphics, "Q", GH_FontServer.Standard, Color.White, Q);
                GH_GraphicsUtil.RenderCenteredText(graphics, "R", GH_FontServer.Standard, Color.White, R);
                GH_GraphicsUtil.RenderCenteredText(graphics, "A", GH_FontServer.Standard, Color.Black, a);
                GH_GraphicsUtil.RenderCenteredText(graphics, "B", GH_FontServer.Standard, Color.Black, b);
                GH_GraphicsUtil.RenderCenteredText(graphics, "C", GH_FontServer.Standard, Color.Black, c);

                GH_GraphicsUtil.ShadowRectangle(graphics, rect, 10, 50);
            }

            if (Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow < 255)
            {
                // To overlay a white rectangle with changing alpha, use Color.FromArgb
                Brush br = new SolidBrush(Color.FromArgb(255 - Grasshopper.GUI.Canvas.GH_Canvas.ZoomFadeLow, Color.White));
                graphics.FillRectangle(br, rect);
                br.Dispose();
            }
            graphics.DrawRectangle(Pens.Black, rect);
        }
    }
    /// <summary>
    /// Solves a general triangle with all six measures as optional inputs. Its exposure hides it
    /// from the toolbar, while its Guid still identifies it in existing files.
    /// </summary>
    public class TriangleTrig_OBSOLETE : GH_Component
    {
        public TriangleTrig_OBSOLETE() : 
            base("Triangle Trigonometry", "Trig", "Obtuse triangle trigonometry", "Maths", "Trig")
        {
        }

        public override void CreateAttributes()
        {
            var att = new TriangleTrigAttributes(this);
            m_attributes = att;
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.TriangleTrigonometry_24x24; }
        }

        public override GH_Exposure Exposure
        {
            // The hidden flag keeps the component off the ribbon tab.
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{2286BFD2-42FF-4B23-88F4-DDC84D679B58}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddAngleParameter("Alpha", "A", "Optional alpha angle", GH_ParamAccess.item);
            pManager.AddAngleParameter("Beta", "B", "Optional beta angle", GH_ParamAccess.item);
            pManager.AddAngleParameter("Gamma", "C", "Optional gamma angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Optional length of P edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Optional length of Q edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Optional length of R edge", GH_ParamAccess.item);

            for (int i = 0; i < 6; i++) pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Computed alpha angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("Beta", "B", "Computed beta angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("Gamma", "C", "Computed gamma angle", GH_ParamAccess.item);
            pManager.AddNumberParameter("P length", "P", "Computed length of P edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("Q length", "Q", "Computed length of Q edge", GH_ParamAccess.item);
            pManager.AddNumberParameter("R length", "R", "Computed length of R edge", GH_ParamAccess.item);
        }

        bool _alphaDegrees;
        bool _betaDegrees;
        bool _gammaDegrees;
        protected override void BeforeSolveInstance()
        {
            _alphaDegrees = ((Param_Number) Params.Input[0]).UseDegrees;
            _betaDegrees = ((Param_Number)Params.Input[1]).UseDegrees;
            _gammaDegrees = ((Param_Number)Params.Input[2]).UseDegrees;
        }

        /// <summary>
        /// This follows the same flow as RightTriangleTrig, except that gamma is read from input 2
        /// instead of fixed. The output indices therefore shift by one after beta.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double a = double.NaN;
            double b = double.NaN;
            double c = double.NaN;
            double p = double.NaN;
            double q = double.NaN;
            double r = double.NaN;

            if (DA.GetData(0, ref a) && _alphaDegrees) a = Rhino.RhinoMath.ToRadians(a);
            if (DA.GetData(1, ref b) && _betaDegrees) b = Rhino.RhinoMath.ToRadians(b);
            if (DA.GetData(2, ref c) && _gammaDegrees) c = Rhino.RhinoMath.ToRadians(c);
            DA.GetData(3, ref p);
            DA.GetData(4, ref q);
            DA.GetData(5, ref r);

            // Any subset of the six may be NaN. With all three angles given, Validate requires
            // their sum to equal π within 1e-12.
            var trig = new Trig(a, b, c, p, q, r);

            var messages = trig.Validate();
            if (messages.Length > 0)
            {
                foreach (var message in messages) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
                return;
            }

            // If three edges are given that just pass Validate's strict inequality,
            // SolveAnglesFromEdges can still throw. Nothing here catches that exception.
            trig.SolveAll();

            if (trig.IsA) DA.SetData(0, trig.A);
            if (trig.IsB) DA.SetData(1, trig.B);
            if (trig.IsC) DA.SetData(2, trig.C);
            if (trig.IsP) DA.SetData(3, trig.P);
            if (trig.IsQ) DA.SetData(4, trig.Q);
            if (trig.IsR) DA.SetData(5, trig.R);
        }
    }
}
