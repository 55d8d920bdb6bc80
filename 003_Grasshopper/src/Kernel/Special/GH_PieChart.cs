/*
 * Draws a floating parameter's string data on the canvas as concentric rings of rounded wedges,
 * one ring per data branch and one wedge per distinct string. GH_PieChart turns each branch into a
 * GH_PieChartDataSet of tag counts when volatile data is collected. Its attributes build the wedge
 * geometry lazily in PrepareForRender and keep it cached until ExpireLayout disposes it. Render
 * then draws the cache, or a hatched blank disc when there are no wedges. A grip on the rim lets
 * the user drag the radius, which expires the layout so the wedges are rebuilt at the new size;
 * the radius is also written to and read from the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Gradient;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.GUI;

using Rhino.Geometry;
using Rhino.DocObjects;

using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Rhino;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Defines the display properties of a <see cref="GH_PieChart"/>.
    /// </summary>
    public class GH_PieChartAttributes : GH_Attributes<GH_PieChart>
    {
        #region GH_PieChartDisplayData class
        /// <summary>
        /// Cached geometry and label data for one wedge. Only the outline path holds a resource
        /// that needs disposal.
        /// </summary>
        private class GH_PieChartDisplayData : IDisposable
        {
            public GraphicsPath outline;

            public string text;

            /// <summary>
            /// Canvas point halfway between the ring's inner and outer radius, at the wedge's mid
            /// angle; the label is centred here.
            /// </summary>
            public PointF pivot;

            /// <summary>
            /// Space around the pivot, used to decide whether the label fits. It is computed in
            /// PrepareForRender and tested in DrawPieChart.
            /// </summary>
            public float pivot_radius;

            public Color colour;

            public int valence;

            #region IDisposable Members

            private bool m_disposed = false;

            protected virtual void Dispose(bool disposing)
            {
              // Guard so that repeated Dispose calls release the outline only once.
              if (m_disposed) return;
              if (disposing)
              {
                if (outline != null)
                  outline.Dispose();
              }
              m_disposed = true;
            }

            public void Dispose()
            {
              Dispose(true);
              GC.SuppressFinalize(this);
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Outer radius in canvas units. The Radius setter never lets it drop below 20.
        /// </summary>
        private int m_radius = 60;

        /// <summary>
        /// Hit rectangle of the radius grip. It is refreshed only when LayoutGrips runs during
        /// rendering, so it stays empty until the chart is first drawn on screen.
        /// </summary>
        RectangleF m_grip = new RectangleF();

        bool m_dragging = false;
        /// <summary>
        /// Difference between the press distance and the radius at the start of a drag, so the rim
        /// keeps its position relative to the cursor.
        /// </summary>
        float m_drag_offset = 0.0f;

        /// <summary>
        /// Wedge cache. Null means PrepareForRender must rebuild it; an empty list means there was
        /// nothing to draw.
        /// </summary>
        List<GH_PieChartDisplayData> m_wedges = null;

        private GH_Gradient PieGradient_gradient_0;
        private GH_Gradient PieGradient_gradient_1;
        private GH_Gradient PieGradient_gradient_2;

        public GH_PieChartAttributes(GH_PieChart owner)
          : base(owner)
        {
        }

        public int Radius
        {
            get { return m_radius; }
            set
            {
                // Clamps first, then ignores equal values so that redundant sets do not discard
                // the wedge cache.
                value = Math.Max(value, 20);
                if (m_radius == value) { return; }
                m_radius = value;
                ExpireLayout();
            }
        }

        public override bool HasOutputGrip
        {
            get { return false; }
        }

        public override void ExpireLayout()
        {
            // Besides the base layout, this disposes every cached wedge path and clears the cache,
            // so the next PrepareForRender rebuilds it with the current radius and data.
            base.ExpireLayout();

            if (m_wedges != null)
            {
                foreach (GH_PieChartDisplayData wd in m_wedges)
                {
                    if (wd != null)
                    {
                        wd.Dispose();
                    }
                }
            }

            m_wedges = null;
        }

        protected override void Layout()
        {
            // Square enclosing the outer circle. At radius 60 around pivot (100,100) it spans 40
            // to 160 on both axes.
            Bounds = RectangleF.FromLTRB(
              Pivot.X - m_radius, Pivot.Y - m_radius,
              Pivot.X + m_radius, Pivot.Y + m_radius
            );
        }

        public override bool IsPickRegion(PointF pt)
        {
            // The grip is tested before Bounds because its 16 unit square is centred on the rim
            // and sticks out of the bounding square.
            if (m_grip.Contains(pt)) return true;
            if (Bounds.Contains(pt) == false) return false;

            if (m_wedges == null || m_wedges.Count == 0)
            {
                // Without wedges, a point hits when its squared distance to the pivot is within
                // the squared radius, which avoids a square root.
                double d2 = Math.Pow((pt.X - Pivot.X), 2.0) + Math.Pow((pt.Y - Pivot.Y), 2.0);
                if (d2 <= Math.Pow(m_radius, 2.0))
                    return true;
            }
            else
            {
                // A point also hits when it lies within a 6 unit stroke around a wedge outline.
                // This widens the target at the wedge edges and across the gaps between wedges.
                Pen pen = new Pen(Color.Black, 6.0f);

                foreach (GH_PieChartDisplayData wd in m_wedges)
                {
                    if (wd.outline.IsVisible(pt)) return true;
                    if (wd.outline.IsOutlineVisible(pt, pen)) return true;
                }
            }

            return false;
        }
        public override bool IsPickRegion(RectangleF rec, GH_PickBox method)
        {
            if (Bounds.IntersectsWith(rec) == false) return false;
            // Window selection uses the base rectangle test. Other modes are solved as crossing
            // picks, against the disc or against each wedge outline with a tolerance of 2.
            if (method == GH_PickBox.Window) return base.IsPickRegion(rec, method);

            if (m_wedges == null || m_wedges.Count == 0)
            {
                // A temporary ellipse stands in for the chart while no wedges are cached, and is
                // disposed right after the test.
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(Bounds);

                bool rc = SolvePathBoxPick(path, rec, 0.0f, GH_PickBox.Crossing);
                path.Dispose();
                return rc;
            }
            else
            {
                foreach (GH_PieChartDisplayData pdd in m_wedges)
                {
                    if (SolvePathBoxPick(pdd.outline, rec, 2.0f, GH_PickBox.Crossing)) return true;
                }
            }

            return false;
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_grip.Contains(e.CanvasLocation))
                {
                    // Capture sends the following move and up events here until Release is
                    // returned.
                    m_dragging = true;
                    float dist = GH_GraphicsUtil.Distance(Pivot, e.CanvasLocation);
                    // Example: pressing at distance 63 with radius 60 stores 3, so moving the
                    // cursor to distance 80 sets the radius to 77.
                    m_drag_offset = dist - m_radius;
                    return GH_ObjectResponse.Capture;
                }
            }

            return base.RespondToMouseDown(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (m_dragging)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    float dist = GH_GraphicsUtil.Distance(Pivot, e.CanvasLocation);
                    // Goes through the Radius setter, which clamps to 20 and expires the layout.
                    // Refresh then redraws with rebuilt wedges.
                    Radius = Convert.ToInt32(dist - m_drag_offset);

                    sender.Refresh();

                    return GH_ObjectResponse.Handled;
                }
                else
                {
                    // Movement without the left button hands the mouse back to the canvas.
                    return GH_ObjectResponse.Release;
                }
            }

            return base.RespondToMouseMove(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Any button release ends the drag and returns capture, whether or not a drag was
            // active.
            m_dragging = false;
            return GH_ObjectResponse.Release;
        }

        private GH_Gradient PieGradient(int index)
        {
            // Returns one of three lazily built four-stop gradients, chosen by ring index modulo
            // 3, so ring 3 reuses ring 0's gradient.
            index = Math.Abs(index);
            index = index % 3;

            switch (index)
            {
                case 0:
                  {
                    if (PieGradient_gradient_0 == null)
                    {
                      PieGradient_gradient_0 = new GH_Gradient();
                      PieGradient_gradient_0.AddGrip(0.0, Color.FromArgb(140, 0, 220));
                      PieGradient_gradient_0.AddGrip(0.3, Color.FromArgb(255, 5, 180));
                      PieGradient_gradient_0.AddGrip(0.6, Color.FromArgb(255, 5, 60));
                      PieGradient_gradient_0.AddGrip(1.0, Color.FromArgb(255, 105, 5));
                    }
                    return PieGradient_gradient_0;
                  }

                case 1:
                  {
                    if (PieGradient_gradient_1 == null)
                    {
                      PieGradient_gradient_1 = new GH_Gradient();
                      PieGradient_gradient_1.AddGrip(0.0, Color.FromArgb(0, 45, 250));
                      PieGradient_gradient_1.AddGrip(0.3, Color.FromArgb(65, 140, 255));
                      PieGradient_gradient_1.AddGrip(0.6, Color.FromArgb(0, 215, 255));
                      PieGradient_gradient_1.AddGrip(1.0, Color.FromArgb(0, 220, 135));
                    }
                    return PieGradient_gradient_1;
                  }
                default:
                  {
                    if (PieGradient_gradient_2 == null)
                    {
                      PieGradient_gradient_2 = new GH_Gradient();
                      PieGradient_gradient_2.AddGrip(0.0, Color.FromArgb(225, 50, 0));
                      PieGradient_gradient_2.AddGrip(0.3, Color.FromArgb(225, 140, 15));
                      PieGradient_gradient_2.AddGrip(0.6, Color.FromArgb(230, 235, 0));
                      PieGradient_gradient_2.AddGrip(1.0, Color.FromArgb(160, 215, 0));
                    }
                    return PieGradient_gradient_2;
                  }
            }
        }

        protected override void PrepareForRender(GH_Canvas canvas)
        {
            // Runs before each render but rebuilds only after ExpireLayout has cleared the cache.
            // With no data sets it leaves an empty list, which makes Render draw the blank chart.
            if (m_wedges != null) return;
            m_wedges = new List<GH_PieChartDisplayData>();

            List<GH_PieChartDataSet> sets = Owner.DataSets;
            if (sets == null) return;
            if (sets.Count == 0) return;

            for (int y = 0; y <= sets.Count - 1; y++)
            {
                GH_Gradient transcolours = PieGradient(y);

                int num_so_far = 0;
                // The radius is split into sets+1 equal bands. Ring y takes band y counted inward,
                // the innermost band stays empty, and 2 units are cut from each ring's outer edge.
                // With radius 60 and two sets the step is 20, giving rings 40 to 58 and 20 to 38
                // around a hole of radius 20.
                double rad_step = m_radius / ((double)(sets.Count + 1));
                double outer_r = (m_radius - (y * rad_step)) - 2.0;
                double inner_r = (m_radius - ((y + 1) * rad_step));

                Circle c_outer = new Circle(new Point3d(Pivot.X, Pivot.Y, 0), outer_r);
                Circle c_inner = new Circle(new Point3d(Pivot.X, Pivot.Y, 0), inner_r);

                int kk = -1;
                foreach (GH_PieChartPair pair in sets[y].Pairs)
                {
                    kk++;

                    // Angles are the running share of the set's total count, multiplied by 2π.
                    // With a total of 4, a pair of count 1 that follows a pair of count 2 spans π
                    // to 1.5π. A branch whose items were all null has no pairs and leaves its band
                    // empty.
                    double a_from = Rhino.RhinoMath.TwoPI * (num_so_far / (double)(sets[y].TotalValence));
                    double a_to = Rhino.RhinoMath.TwoPI * ((num_so_far + pair.val) / (double)(sets[y].TotalValence));

                    // Corner sizes of radius/10 and radius/5 use integer division, giving 6 and 12
                    // at radius 60. PieSegment clamps them further.
                    GraphicsPath seg = PieSegment(
                      a_from, a_to,
                      c_inner, c_outer,
                      m_radius / 10, m_radius / 5
                    );

                    if (seg != null)
                    {
                        GH_PieChartDisplayData d = new GH_PieChartDisplayData();

                        d.outline = seg;

                        double mr = 0.5 * (c_inner.Radius + c_outer.Radius);
                        double ma = 0.5 * (a_from + a_to);

                        d.pivot.X = Convert.ToSingle(c_inner.Center.X + (mr * Math.Cos(ma)));
                        d.pivot.Y = Convert.ToSingle(c_inner.Center.Y + (mr * Math.Sin(ma)));

                        // p_a lies on the wedge's start edge at the label radius, and p_b lies on
                        // the inner circle at the mid angle. The smaller pivot distance to either
                        // point bounds the label space. For ring 40 to 58 spanning a quarter turn,
                        // mr is 49, the distance to p_b is 9 and to p_a about 37.5, so
                        // pivot_radius is 9.
                        PointF p_a = new PointF(
                            Convert.ToSingle(c_inner.Center.X + (mr * Math.Cos(a_from))),
                            Convert.ToSingle(c_inner.Center.Y + (mr * Math.Sin(a_from)))
                            );

                        PointF p_b = new PointF(
                            Convert.ToSingle(c_inner.Center.X + (c_inner.Radius * Math.Cos(ma))),
                            Convert.ToSingle(c_inner.Center.Y + (c_inner.Radius * Math.Sin(ma)))
                            );

                        d.pivot_radius = float.MaxValue;
                        d.pivot_radius = Math.Min(d.pivot_radius, GH_GraphicsUtil.Distance(d.pivot, p_a));
                        d.pivot_radius = Math.Min(d.pivot_radius, GH_GraphicsUtil.Distance(d.pivot, p_b));

                        // Colour position is the pair index over the pair count, so four pairs
                        // sample 0, 0.25, 0.5 and 0.75 and never reach the last gradient stop.
                        d.colour = transcolours.ColourAt((double)kk / sets[y].Pairs.Count);
                        d.text = pair.tag;
                        d.valence = pair.val;

                        m_wedges.Add(d);
                    }

                    // The count is accumulated even when no segment is added, so later wedges keep
                    // their angles.
                    num_so_far += pair.val;
                }
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel == GH_CanvasChannel.Wires)
            {
                RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
            }
            else if (channel == GH_CanvasChannel.Objects)
            {
                RectangleF bounds = Bounds;
                // Drawing stops when the bounds, widened by a margin of 10, are outside the
                // viewport, so the grip rectangle is not refreshed for off-screen charts.
                if (canvas.Viewport.IsVisible(ref bounds, 10.0f) == false) return;

                // The grip is placed before drawing so it follows the current radius; IsPickRegion
                // and mouse-down rely on this rectangle.
                LayoutGrips(canvas);
                DrawGrips(canvas);

                if (m_wedges == null || m_wedges.Count == 0)
                {
                    DrawBlankChart(canvas);
                    return;
                }

                DrawPieChart(canvas);
            }
        }

        private void LayoutGrips(GH_Canvas canvas)
        {
            // At 315° with the Y term subtracted, the grip lands on the rim at the lower right,
            // because canvas Y grows downward. For radius 60 it sits about 42.4 units right of and
            // below the pivot.
            double x = Pivot.X + (m_radius * Math.Cos(Rhino.RhinoMath.ToRadians(315.0)));
            double y = Pivot.Y - (m_radius * Math.Sin(Rhino.RhinoMath.ToRadians(315.0)));

            m_grip = new RectangleF(
              Convert.ToSingle(x - 8.0), Convert.ToSingle(y - 8.0),
              16.0f, 16.0f
            );
        }
        private void DrawGrips(GH_Canvas canvas)
        {
            // A black disc with a white disc inset 3 units on each side leaves a black ring around
            // a white centre 10 units across.
            RectangleF r1 = m_grip;
            canvas.Graphics.FillEllipse(Brushes.Black, r1);

            r1.Inflate(-3.0f, -3.0f);
            canvas.Graphics.FillEllipse(Brushes.White, r1);
        }
        private void DrawBlankChart(GH_Canvas canvas)
        {
            GH_CapsuleRenderEngine.RenderInputGrip(canvas.Graphics, canvas.Viewport.Zoom, InputGrip, false);

            HatchBrush hb = null;
            Pen pen = null;
            // Aligning the hatch origin with the pivot keeps the pattern fixed to the chart as it
            // moves.
            canvas.Graphics.RenderingOrigin = GH_Convert.ToPoint(Pivot);
            if (Selected)
            {
                hb = new HatchBrush(HatchStyle.Percent50, Color.FromArgb(150, Color.YellowGreen), Color.FromArgb(50, Color.DarkGreen));
                pen = new Pen(Color.Black);
            }
            else
            {
                hb = new HatchBrush(HatchStyle.Percent50, Color.FromArgb(150, Color.White), Color.FromArgb(50, Color.Black));
                pen = new Pen(Color.Black);
            }
            pen.DashPattern = new float[2] { 2, 2 };

            canvas.Graphics.FillEllipse(hb, Bounds);
            canvas.Graphics.DrawEllipse(pen, Bounds);

            pen.Dispose();
            hb.Dispose();
        }
        private void DrawPieChart(GH_Canvas canvas)
        {
            GH_CapsuleRenderEngine.RenderInputGrip(canvas.Graphics, canvas.Viewport.Zoom, InputGrip, true);

            // Every wedge is first stroked with a 5 unit black pen and then filled over. Only the
            // outer half of each stroke remains, as a dark rim around the wedge.
            Pen outlinePen = new Pen(Color.Black, 5.0f);
            foreach (GH_PieChartDisplayData wd in m_wedges)
            {
                canvas.Graphics.DrawPath(outlinePen, wd.outline);
            }
            outlinePen.Dispose();

            // Border opacity is derived from the viewport zoom through BlendInteger. Borders are
            // skipped at 2 or below and drawn translucent below 255.
            int border = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 255, canvas.Viewport.Zoom);
            Pen borderPen = new Pen(Color.Black);
            SolidBrush fillBrush = new SolidBrush(Color.White);
            borderPen.LineJoin = LineJoin.Round;
            borderPen.MiterLimit = 2.0f;
            foreach (GH_PieChartDisplayData wd in m_wedges)
            {
                Color fill = wd.colour;
                if (Selected)
                {
                    fill = GH_GraphicsUtil.BlendColour(fill, Color.Green, 0.5);
                }
                fillBrush.Color = fill;
                canvas.Graphics.FillPath(fillBrush, wd.outline);
                if (border > 2)
                {
                    // The border is the fill colour scaled to 45 percent, a darker shade of the
                    // same hue.
                    Color dark = GH_GraphicsUtil.ScaleColour(fill, 0.45);
                    if (border < 255) dark = Color.FromArgb(border, dark);
                    borderPen.Color = dark;
                    canvas.Graphics.DrawPath(borderPen, wd.outline);
                }
            }
            borderPen.Dispose();
            fillBrush.Dispose();

            // Labels are drawn in screen space with the transform reset, so their size does not
            // scale with zoom. The saved transform is restored at the end.
            System.Drawing.Drawing2D.Matrix transform = canvas.Graphics.Transform;
            canvas.Graphics.ResetTransform();
            canvas.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            // Label opacity fades with zoom; at alpha 0 no labels are drawn at all.
            int alpha = GH_Canvas.ZoomFadeMedium;
            if (alpha > 0)
            {
                SolidBrush TextBack = new SolidBrush(Color.FromArgb(alpha, Color.Black));
                foreach (GH_PieChartDisplayData wd in m_wedges)
                {
                    SizeF text = (SizeF)GH_FontServer.MeasureString(wd.text, GH_FontServer.Standard);
                    // A label is drawn only if 3.5 × zoom × pivot_radius covers both its width and
                    // height. With pivot_radius 9 at zoom 1 the limit is 31.5 pixels.
                    float b = 3.5f * canvas.Viewport.Zoom * wd.pivot_radius;
                    if (b < text.Width || b < text.Height) continue;

                    PointF p = canvas.Viewport.ProjectPoint(wd.pivot);
                    canvas.Graphics.DrawString(wd.text, GH_FontServer.Standard, TextBack,
                      p.X - (0.5f * text.Width), p.Y - (0.5f * text.Height)
                    );
                }
                TextBack.Dispose();
            }
            canvas.Graphics.Transform = transform;
        }

        /// <summary>
        /// Builds a closed outline between two concentric circles from angle a0 to a1, with all
        /// four corners rounded by cubic Béziers. rad_inner and rad_outer are the requested corner
        /// sizes on the inner and outer circle.
        /// </summary>
        private GraphicsPath PieSegment(double a0, double a1, Circle inner, Circle outer, double rad_inner, double rad_outer)
        {
            if (a0 > a1)
            {
                //  Reverse away parameters...
                double tmp = a0;
                a0 = a1;
                a1 = tmp;
            }

            double a_cen = 0.5 * (a0 + a1);

            Point3d p_inner_near = inner.PointAt(a0);
            Point3d p_outer_near = outer.PointAt(a0);
            Point3d p_outer_far = outer.PointAt(a1);
            Point3d p_inner_far = inner.PointAt(a1);

            Point3d cen = inner.Center;

            // Both sizes are capped at half the wedge's radial width along the a0 edge, so the
            // inner and outer roundings cannot overlap along that edge.
            rad_inner = Math.Min(rad_inner, 0.5 * p_inner_near.DistanceTo(p_outer_near));
            rad_outer = Math.Min(rad_outer, 0.5 * p_inner_near.DistanceTo(p_outer_near));

            //  Normalised vectors giving tangent direction from center of inner circle through near/far points.
            Vector3d v_near = p_outer_near - cen;
            v_near.Unitize();
            Vector3d v_far = p_outer_far - cen;
            v_far.Unitize();

            //  Normalised radians allocated to ROUND corners.
            double rad_inner_a = rad_inner / inner.Circumference;
            double rad_outer_a = rad_outer / outer.Circumference;

            //  Convert into circle radians
            rad_inner_a *= Rhino.RhinoMath.TwoPI;
            rad_outer_a *= Rhino.RhinoMath.TwoPI;

            //  Clamp angle allowances against center.
            double a_pa_inner = Math.Min(a0 + rad_inner_a, a_cen);
            double a_pa_outer = Math.Min(a0 + rad_outer_a, a_cen);
            double a_pb_outer = Math.Max(a1 - rad_outer_a, a_cen);
            double a_pb_inner = Math.Max(a1 - rad_inner_a, a_cen);

            //  Fillet corner points.
            Point3d pa_inner = inner.PointAt(a_pa_inner);
            Point3d pa_outer = outer.PointAt(a_pa_outer);
            Point3d pb_outer = outer.PointAt(a_pb_outer);
            Point3d pb_inner = inner.PointAt(a_pb_inner);

            //  Note - we chop off the control vectors here because the user can set radius too high!
            rad_inner = Math.Min(rad_inner, p_inner_near.DistanceTo(pa_inner));
            rad_outer = Math.Min(rad_outer, p_outer_near.DistanceTo(pa_outer));

            //  Offset tangent control points.
            Point3d ctrl_inner_a = p_inner_near + (v_near * rad_inner);
            Point3d ctrl_outer_a = p_outer_near - (v_near * rad_outer);
            Point3d ctrl_outer_b = p_outer_far - (v_far * rad_outer);
            Point3d ctrl_inner_b = p_inner_far + (v_far * rad_inner);

            //  Direction control points.
            Vector3d vctrl_inner_a = inner.TangentAt(a_pa_inner) * (-rad_inner);
            Vector3d vctrl_outer_a = outer.TangentAt(a_pa_outer) * (+rad_outer);
            Vector3d vctrl_outer_b = outer.TangentAt(a_pb_outer) * (+rad_outer);
            Vector3d vctrl_inner_b = inner.TangentAt(a_pb_inner) * (-rad_inner);

            //  Directed corner control vectors.
            Vector3d vc_inner_a = v_near * rad_inner;
            Vector3d vc_outer_a = v_near * (-rad_outer);
            Vector3d vc_outer_b = v_far * (-rad_outer);
            Vector3d vc_inner_b = v_far * rad_inner;

            GraphicsPath seg = new GraphicsPath();

            // The path runs as follows: a corner curve from the inner fillet point round the near
            // inner corner; a straight radial edge that GraphicsPath adds to join the next Bézier;
            // the near outer corner; the outer arc; the far outer corner; the far radial edge; the
            // far inner corner; and finally the inner arc back to the start.
            seg.AddBezier(
              GH_Convert.ToPointF(pa_inner),
              GH_Convert.ToPointF(pa_inner + vctrl_inner_a),
              GH_Convert.ToPointF(p_inner_near),
              GH_Convert.ToPointF(ctrl_inner_a));

            seg.AddBezier(
              GH_Convert.ToPointF(ctrl_outer_a),
              GH_Convert.ToPointF(p_outer_near),
              GH_Convert.ToPointF(pa_outer - vctrl_outer_a),
              GH_Convert.ToPointF(pa_outer));

            GH_GraphicsUtil.AppendArc(pa_outer, pb_outer, vctrl_outer_a, seg);

            seg.AddBezier(
              GH_Convert.ToPointF(pb_outer),
              GH_Convert.ToPointF(pb_outer + vctrl_outer_b),
              GH_Convert.ToPointF(p_outer_far),
              GH_Convert.ToPointF(ctrl_outer_b));

            seg.AddBezier(
              GH_Convert.ToPointF(ctrl_inner_b),
              GH_Convert.ToPointF(p_inner_far),
              GH_Convert.ToPointF(pb_inner - vctrl_inner_b),
              GH_Convert.ToPointF(pb_inner));

            GH_GraphicsUtil.AppendArc(pb_inner, pa_inner, vctrl_inner_b, seg);

            seg.CloseAllFigures();

            return seg;
        }

        public override bool AllowMessageBalloon
        {
            get { return false; }
        }

        public override bool Write(GH_IWriter writer)
        {
            // Read passes the stored value through the Radius setter, so anything below 20 is
            // raised to 20 and the layout is expired.
            writer.SetInt32("PieChartRadius", Radius);

            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            Radius = reader.GetInt32("PieChartRadius");

            return base.Read(reader);
        }
    }

    /// <summary>
    /// A floating string parameter whose extra job is to group its collected strings into
    /// per-branch tag counts for its attributes to draw.
    /// </summary>
    public class GH_PieChart : GH_Param<GH_String>
    {
        List<GH_PieChartDataSet> m_sets = new List<GH_PieChartDataSet>();

        private bool m_10_ring_limit = true;
        private bool m_50_ring_limit = true;
        private bool m_100_segment_limit = true;
        private bool m_500_segment_limit = true;
        private bool m_5000_segment_limit = true;

        public GH_PieChart()
          : base(new GH_InstanceDescription("Pie Chart", "Pie", "Displays a set of text fragments as a pie chart", "Display", "Graphs"))
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("{952C2BCC-B5EC-480a-A0D7-27F016632E33}"); }
        }

        public override void CreateAttributes()
        {
            m_attributes = new GH_PieChartAttributes(this);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Grasshopper.Resources.Res_ObjectIcons.Obj_PieGraph_24x24;
            }
        }
        public override GH_ParamKind Kind
        {
            get { return GH_ParamKind.floating; }
        }

        #region properties
        /// <summary>
        /// Returns the live list, which is cleared and refilled on every data collection.
        /// </summary>
        public List<GH_PieChartDataSet> DataSets
        {
            get { return m_sets; }
        }
        #endregion

        protected override void OnVolatileDataCollected()
        {
            // One data set is made per branch, in branch order, and each becomes one ring from the
            // outside in. Null items are skipped, but a branch with no usable items still adds an
            // empty set and therefore an empty ring.
            m_sets.Clear();

            foreach (List<GH_String> branch in m_data.Branches)
            {
                GH_PieChartDataSet set = new GH_PieChartDataSet();
                foreach (GH_String s in branch)
                {
                    if (s == null) { continue; }
                    set.AddTag(s.Value);
                }
                m_sets.Add(set);
            }
            ApplyPieLimits();
        }

        private void ApplyPieLimits()
        {
        }

    }
}
