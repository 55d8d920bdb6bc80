/*
 * Draws and drives a round control knob on the canvas for its GH_DialKnob owner. The bounds are a
 * fixed 100-unit square, and its inscribed circle is both the pick region and the base. Inside it
 * sits a dial inset by 12 units, drawn as a rotated teardrop, with a small grip circle that
 * follows Owner.Angle(). A left press inside the grip creates a TuningData record and captures the
 * mouse. Each move then adds the cursor's angle around the centre, turns the accumulated signed
 * turns into InitialValue + turns * Range, repairs that value and expires the solution only when
 * it changed. Releasing the button discards the record, so drag state exists only between press
 * and release.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino;

namespace Grasshopper.Kernel.Special
{
    public class GH_DialKnobAttributes : GH_Attributes<GH_DialKnob>
    {
        /// <summary>
        /// Edge length of the square bounds; both the constructor and Layout use it, so the knob
        /// has a fixed size.
        /// </summary>
        private const int KnobSize = 100;
        /// <summary>
        /// Set only while a grip drag is in progress: created on a press inside the grip, and
        /// cleared on release, on a move without the left button, and at the start of every press.
        /// </summary>
        private TuningData m_tuneData;
        #region "constructors"
        public GH_DialKnobAttributes(GH_DialKnob owner)
            : base(owner)
        {
            // Initial bounds at the origin; Layout later places the square at the pivot.
            this.Bounds = new Rectangle(0, 0, KnobSize, KnobSize);
        }
        #endregion
        #region "properties"
        public override bool HasInputGrip
        {
            get { return false; }
        }
        public override bool HasOutputGrip
        {
            get { return true; }
        }
        public override bool AllowMessageBalloon
        {
            get { return false; }
        }
        #endregion
        #region "layout"
        protected override void Layout()
        {
            // The pivot becomes the top-left corner of the square, not its centre.
            this.Bounds = GH_Convert.ToRectangle(new RectangleF(this.Pivot, new Size(KnobSize, KnobSize)));
        }
        #endregion
        #region "utility functions"
        private PointF Center
        {
            get
            {
                // Midpoint of the bounds, (50,50) for the default box at the origin; all dial
                // rotations pivot here and drag angles are measured from it.
                float x = Bounds.Left + 0.5F * Bounds.Width;
                float y = Bounds.Top + 0.5F * Bounds.Height;
                return new PointF(x, y);
            }
        }
        private float Radius
        {
            get
            {
                // Half the width; because the bounds are square, this is the base circle's radius,
                // 50 by default.
                return Bounds.Width * 0.5F;
            }
        }
        private Rectangle BaseBounds
        {
            get
            {
                return GH_Convert.ToRectangle(this.Bounds);
            }
        }
        private Rectangle DialBounds
        {
            get
            {
                Rectangle box = BaseBounds;
                // Shrinks 12 units on each side, so the default dial is 76 units wide, leaving an
                // outer ring for the tick marks.
                box.Inflate(-12, -12);
                return box;
            }
        }
        #endregion
        #region "picking"
        public override bool IsPickRegion(PointF point)
        {
            // Only points inside the inscribed ellipse count, so clicks in the square's corners
            // miss the knob.
            return GH_GraphicsUtil.IsPointInEllipse(Bounds, point);
        }
        public override bool IsPickRegion(RectangleF box, GH_PickBox method)
        {
            switch (method)
            {
                case GH_PickBox.Window:
                    {
                        // Window selection requires the whole square to lie inside the box.
                        return box.Contains(Bounds);
                    }
                case GH_PickBox.Crossing:
                    {
                        // Crossing selection hits when the box's closest point to the centre lies
                        // within the radius, that is, when the box touches the circle.
                        PointF cP = GH_GraphicsUtil.BoxClosestPoint(Center, box);
                        float dist = GH_GraphicsUtil.Distance(cP, Center);
                        return (dist <= Radius);
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        #endregion
        #region "event handlers"
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Clear leftover drag data first, so a press outside the grip never acts on an earlier
            // record.
            m_tuneData = null;
            if (e.Button == MouseButtons.Left)
            {
                RectangleF grip = DialGrip(DialBounds);
                // A ring 5 units wider than the grip catches near-misses: such presses are handled
                // without starting a drag, so they don't fall through to the base handling.
                RectangleF gripEx = grip;
                gripEx.Inflate(5f, 5f);
                if (GH_GraphicsUtil.IsPointInEllipse(grip, e.CanvasLocation))
                {
                    m_tuneData = new TuningData();
                    m_tuneData.InitialValue = Owner.Value;
                    // The press point is the first track sample; later moves are measured against
                    // it.
                    m_tuneData.GrowTrack(e.CanvasLocation, Center);
                    return GH_ObjectResponse.Capture;
                }
                else if (GH_GraphicsUtil.IsPointInEllipse(gripEx, e.CanvasLocation))
                {
                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDown(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_tuneData != null)
                {
                    // The undo record is taken on the first move, while the track holds only the
                    // press sample, so a drag forms one undo step and a click without motion
                    // records none.
                    if (m_tuneData.Track.Count == 1)
                    {
                        Owner.RecordUndoEvent("Dial Change");
                    }
                    
                    m_tuneData.GrowTrack(e.CanvasLocation, Center);
                    // The value is recomputed from InitialValue and the total turns, not
                    // incremented. With InitialValue 0.25 and Range 1, a quarter turn clockwise
                    // gives 0.5, and a full turn back gives -0.75, which repair then clamps to the
                    // default minimum of 0.
                    double turns = m_tuneData.TotalTurns();
                    decimal oldValue = Owner.Value;
                    Owner.Value = Convert.ToDecimal((double)m_tuneData.InitialValue + turns * (double)Owner.Range);
                    // Rounds to Decimals and clamps to the limits before comparing, so motion too
                    // small to change the rounded value doesn't trigger a new solution.
                    Owner.RepairValue();
                    if (Owner.Value != oldValue)
                    {
                        Owner.ExpireSolution(true);
                    }
                    return GH_ObjectResponse.Handled;
                }
            }
            else
            {
                // Without the left button held, the drag record is dropped, so a later left-button
                // move cannot resume an abandoned drag.
                m_tuneData = null;
            }
            return base.RespondToMouseMove(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_tuneData != null)
                {
                    m_tuneData = null;
                    // Redraws after capture ends so the final dial position is shown.
                    sender.Invalidate();
                    return GH_ObjectResponse.Release;
                }
            }
            
            return base.RespondToMouseUp(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // A double-click anywhere on the knob opens the settings dialog instead of going to
            // the base handler.
            Owner.DisplaySettingsWindow();
            return GH_ObjectResponse.Handled;
        }
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            base.SetupTooltip(point, e);
            // The grip is tested first because it lies inside the base circle.
            if (GH_GraphicsUtil.IsPointInEllipse(DialGrip(DialBounds), point))
                e.Text += " (click here to rotate dial)";
            else if (GH_GraphicsUtil.IsPointInEllipse(BaseBounds, point))
                e.Text += " (click here to move dial)";
        }
        #endregion
        #region "render routines"
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects)
            {
                return;
            }
            RectangleF outer = Bounds;
            // Skips all drawing when the bounds, padded by 10 units, are off screen.
            if (!canvas.Viewport.IsVisible(ref outer, 10f)) { return; }
            GH_CapsuleRenderEngine.RenderOutputGrip(graphics, canvas.Viewport.Zoom, OutputGrip, true);
            // Drawing order layers the base, then the dial, then the grip and text on top.
            this.DrawBase(graphics, canvas.Viewport.Zoom, BaseBounds);
            this.DrawDial(graphics, canvas.Viewport.Zoom, DialBounds);
            this.DrawGrip(graphics, canvas.Viewport.Zoom, DialBounds);
            this.DrawValue(graphics, canvas.Viewport.Zoom, DialBounds);
        }
        private void DrawBase(Graphics graphics, float zoom, Rectangle box)
        {
            Color e = this.Selected ? GH_Skin.palette_normal_selected.Edge : GH_Skin.palette_normal_standard.Edge;
            Color f = this.Selected ? GH_Skin.palette_normal_selected.Fill : GH_Skin.palette_normal_standard.Fill;
            // The darker end of the vertical gradient is 80% of the fill colour.
            Color v = GH_GraphicsUtil.ScaleColour(f, 0.8);
            var lBrush = new LinearGradientBrush(box, f, v, LinearGradientMode.Vertical);
            lBrush.WrapMode = WrapMode.TileFlipXY;
            graphics.FillEllipse(lBrush, box);
            lBrush.Dispose();

            // The thick outer edge fades with zoom: at full ZoomFadeMedium (255) its alpha is 30,
            // and it is not drawn once the alpha falls to 1 or below.
            int w = Convert.ToInt32(30 * GH_Canvas.ZoomFadeMedium / 255.0);
            if (w > 1)
            {
                var pEdge = new Pen(Color.FromArgb(w, e), 3);
                graphics.DrawEllipse(pEdge, box);
                pEdge.Dispose();
            }

            int i = Convert.ToInt32(70 * GH_Canvas.ZoomFadeMedium / 255.0);
            if (i > 5)
            {
                Pen ticks = new Pen(Color.FromArgb(i, e));
                double cx = box.Left + 0.5 * box.Width;
                double cy = box.Top + 0.5 * box.Height;
                double r = (box.Width * 0.5);
                // One tick every 5 degrees, 72 in all, measured clockwise from 12 o'clock using
                // sin for x and negated cos for y. Every sixth tick (each 30 degrees) is 6 units
                // long; the rest are 4.
                for (int d = 0; d <= (360 - 1); d += 5)
                {
                    double angle = (2 * Math.PI * d / 360.0);
                    float x1 = Convert.ToSingle(cx + (r * Math.Sin(angle)));
                    float y1 = Convert.ToSingle(cy - (r * Math.Cos(angle)));
                    if ((d % 30) == 0)
                    {
                        float x2 = Convert.ToSingle(cx + ((r - 6) * Math.Sin(angle)));
                        float y2 = Convert.ToSingle(cy - ((r - 6) * Math.Cos(angle)));
                        graphics.DrawLine(ticks, x1, y1, x2, y2);
                    }
                    else
                    {
                        float x2 = Convert.ToSingle(cx + ((r - 4) * Math.Sin(angle)));
                        float y2 = Convert.ToSingle(cy - ((r - 4) * Math.Cos(angle)));
                        graphics.DrawLine(ticks, x1, y1, x2, y2);
                    }
                }
                ticks.Dispose();
            }

            int j = Convert.ToInt32(180 * GH_Canvas.ZoomFadeMedium / 255.0);
            if (j > 5)
            {
                Rectangle glowRing = box;
                glowRing.Inflate(-1, -1);
                // The white highlight runs from alpha j at the top to transparent at the bottom;
                // it is drawn 1 unit inside the edge.
                var glowBrush = new LinearGradientBrush(box, Color.FromArgb(j, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical);
                glowBrush.WrapMode = WrapMode.TileFlipXY;
                Pen glowPen = new Pen(glowBrush, 2);
                graphics.DrawEllipse(glowPen, glowRing);
                glowBrush.Dispose();
                glowPen.Dispose();
            }

            Pen p = new Pen(e);
            graphics.DrawEllipse(p, box);
            p.Dispose();
        }
        private void DrawDial(Graphics graphics, float zoom, Rectangle box)
        {
            Color e = this.Selected ? GH_Skin.palette_hidden_selected.Edge : GH_Skin.palette_hidden_standard.Edge;
            Color f = this.Selected ? GH_Skin.palette_hidden_selected.Fill : GH_Skin.palette_hidden_standard.Fill;
            Color v = GH_GraphicsUtil.ScaleColour(f, 0.8);
            // The path is already rotated to the current angle, so fill, edges and highlight all
            // follow the value.
            var path = DialPath(box);
            var lBrush = new LinearGradientBrush(box, f, v, LinearGradientMode.Vertical);
            lBrush.WrapMode = WrapMode.TileFlipXY;
            graphics.FillPath(lBrush, path);
            lBrush.Dispose();

            int w = GH_GraphicsUtil.BlendInteger(0.8, 1.0, 0, 30, zoom);
            if (w > 5)
            {
                Pen pEdge = new Pen(Color.FromArgb(w, e), 3);
                pEdge.LineJoin = LineJoin.Round;
                graphics.DrawPath(pEdge, path);
                pEdge.Dispose();
            }

            int j = Convert.ToInt32(135 * GH_Canvas.ZoomFadeMedium / 255.0);
            if (j > 1)
            {
                LinearGradientBrush glowBrush = new LinearGradientBrush(box, Color.FromArgb(j, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical);
                glowBrush.WrapMode = WrapMode.TileFlipXY;
                Pen glowEdge = new Pen(glowBrush, 4.0f);
                // Only the 0.6–1.0 portion of the 4-unit pen width is painted, giving a thin
                // 1.6-unit highlight band.
                glowEdge.CompoundArray = new float[] { 0.6f, 1.0f };
                glowEdge.LineJoin = LineJoin.Round;
                graphics.DrawPath(glowEdge, path);
                glowBrush.Dispose();
                glowEdge.Dispose();
            }

            Pen p = new Pen(e);
            graphics.DrawPath(p, path);
            p.Dispose();
            path.Dispose();
        }
        private void DrawGrip(Graphics graphics, float zoom, Rectangle box)
        {
            int alpha = GH_Canvas.ZoomFadeMedium;
            if (alpha == 0) return;
            // Grip shading alphas scale down from their full values of 100, 50 and 200 by the zoom
            // fade.
            int g1 = Convert.ToInt32(100 * alpha / 255.0);
            int g2 = Convert.ToInt32(50 * alpha / 255.0);
            int ge = Convert.ToInt32(200 * alpha / 255.0);
            RectangleF ell = DialGrip(box);
            LinearGradientBrush lBrush = new LinearGradientBrush(ell, Color.FromArgb(g1, Color.Black), Color.FromArgb(g2, Color.White), LinearGradientMode.Vertical);
            lBrush.WrapMode = WrapMode.TileFlipXY;
            graphics.FillEllipse(lBrush, ell);
            lBrush.Dispose();

            LinearGradientBrush lEdge = new LinearGradientBrush(ell, Color.FromArgb(ge, Color.Black), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical);
            lEdge.WrapMode = WrapMode.TileFlipXY;
            Pen pEdge = new Pen(lEdge);
            graphics.DrawEllipse(pEdge, ell);
            lEdge.Dispose();
            pEdge.Dispose();
        }
        private void DrawValue(Graphics graphics, float zoom, Rectangle box)
        {
            if (zoom < 0.5)
            {
                return;
            }
            int alpha = GH_Canvas.ZoomFadeLow;
            if (alpha == 0) return;

            // Shrinks by 5 and then collapses vertically to a 12-unit band around the centre: for
            // the 76-unit dial the box becomes 66 high, yOffSet is 27, and 66 − 54 leaves 12.
            box.Inflate(-5, -5);
            int yOffSet = (box.Height / 2) - 6;
            box.Inflate(0, -yOffSet);

            Rectangle nickname = Rectangle.Empty;

            // A nickname that is non-empty and not "Knob" (in any case) splits the area: the name
            // is drawn half a band above centre and the value half a band below.
            if (Owner.NickName.Length > 0 && !Owner.NickName.Equals("Knob", StringComparison.OrdinalIgnoreCase))
            {
                nickname = box;
                nickname.Y -= box.Height / 2;
                box.Y += box.Height / 2;
            }

            // Decimals 2 gives {0:0.00}, so 0.25 shows as "0.25"; with zero decimals the value is
            // rounded to a whole number.
            string format = "{0:0}";
            if (Owner.Decimals > 0) { format = "{0:0." + new string('0', Owner.Decimals) + "}"; }

            string value = String.Format(format, Owner.Value);
            try
            {
                // The user's format wraps the already formatted number string. If the format is
                // malformed, the plain number is kept and an error message is added to the owner.
                string output = String.Format(Owner.DisplayFormat, value);
                value = output;
            }
            catch (Exception x)
            {
                Owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Format error: " + x.Message);
            }

            if (zoom == 1f)
            {
                // Crisp text is used only at exactly 100% zoom; any other zoom uses smooth text.
                graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            }
            else
            {
                graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
            }

            SolidBrush whiteText = new SolidBrush(Color.FromArgb(alpha, Color.White));
            if (nickname.Height > 0)
            {
                graphics.DrawString(Owner.NickName, GH_FontServer.StandardBold, whiteText, nickname, GH_TextRenderingConstants.CenterCenter);
            }
            graphics.DrawString(value, GH_FontServer.StandardBold, whiteText, box, GH_TextRenderingConstants.CenterCenter);
            whiteText.Dispose();
        }
        #endregion
        #region "path generators"
        private GraphicsPath DialPath(Rectangle box)
        {
            GraphicsPath path = new GraphicsPath();
            // A 348-degree arc that leaves a 12-degree gap at 12 o'clock is closed through a point
            // 6 units above the box, forming a pointer at the top.
            PointF boxTop = new PointF(box.Left + (box.Width * 0.5f), box.Top - 6);
            const float seg = 6.0f;
            path.AddArc(box, 270 + seg, 360 - (2 * seg));
            path.AddLine(path.GetLastPoint(), boxTop);
            path.CloseFigure();

            // The figure is rotated about Center by the owner's angle in degrees, the same
            // transform DialGrip uses, so pointer and grip stay aligned.
            double angle = Owner.Angle();
            angle = RhinoMath.ToDegrees(angle);
            var xForm = new Matrix();
            xForm.RotateAt(Convert.ToSingle(angle), Center);
            path.Transform(xForm);

            return path;
        }
        private RectangleF DialGrip(Rectangle box)
        {
            const float r = 6.0f;
            // Before rotation, the grip centre sits 12 units below the dial's top on the vertical
            // centre line; the result is a 12-unit square around the rotated point.
            PointF p = new PointF(box.Left + (box.Width * 0.5f), box.Top + 2.0f * r);
            PointF[] t = new PointF[1] { p };

            double angle = Owner.Angle();
            angle = RhinoMath.ToDegrees(angle);
            var xForm = new Matrix();
            xForm.RotateAt(Convert.ToSingle(angle), Center);
            xForm.TransformPoints(t);

            float x = t[0].X;
            float y = t[0].Y;
            return new RectangleF(x - r, y - r, 2.0f * r, 2.0f * r);
        }
        #endregion
        /// <summary>
        /// Samples of a single drag: the cursor points and their angles around the centre, each
        /// angle in [0, 2π).
        /// </summary>
        private class TuningData
        {
            public decimal InitialValue;
            public List<PointF> Track = new List<PointF>();
            public List<double> Angles = new List<double>();

            public void GrowTrack(PointF point, PointF center)
            {
                // A point exactly at the centre has no direction, so it is not recorded.
                if (point == center)
                {
                    return;
                }
                // Atan2 returns values in (-π, π]; adding 2π to negative results maps them into
                // [0, 2π).
                double a = Math.Atan2(point.Y - center.Y, (double)(point.X - center.X));
                if (a < 0d)
                {
                    a += 2 * Math.PI;
                }
                Track.Add(point);
                Angles.Add(a);
            }
            public double TotalTurns()
            {
                double turns = 0d;
                // For each consecutive pair, the step is the smallest in magnitude of the raw
                // difference and the difference shifted a full turn either way, so crossing the
                // 0/2π seam counts as a small step. From 6.2 to 0.1 radians the raw delta is -6.1,
                // but the shifted value is about +0.18, and that is the one chosen.
                for (int i = 1; i <= this.Angles.Count - 1; i++)
                {
                    double p_pos = this.Angles[i - 1];
                    double c_pos = this.Angles[i];

                    double delta = c_pos - p_pos;
                    double cw = c_pos - (p_pos - 2 * Math.PI);
                    double ccw = c_pos - (p_pos + 2 * Math.PI);

                    if (Math.Abs(delta) <= Math.Abs(cw) && Math.Abs(delta) <= Math.Abs(ccw))
                        turns += delta;
                    else if (Math.Abs(cw) <= Math.Abs(delta) && Math.Abs(cw) <= Math.Abs(ccw))
                        turns += cw;
                    else
                        turns += ccw;
                }
                // Radians divided by 2π gives signed turns; positive means clockwise on screen,
                // because canvas y grows downward.
                return (turns / (2 * Math.PI));
            }
        }
    }
}
