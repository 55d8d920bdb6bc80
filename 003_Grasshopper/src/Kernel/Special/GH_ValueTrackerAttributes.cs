/*
 * Draws a resizable value-tracker object on the canvas as a strip chart of its recorded values
 * over the last Period seconds. The capsule frame is built in PrepareForRender and dropped in
 * ExpireLayout, and Render only draws when it exists. Inside the inset rectangle, RenderGraphs
 * maps each recorded sample to a point on one polyline per tracked value. GraphEdges fills the
 * band between the lowest and highest polylines. RenderTimeLine then adds a marker at the latest
 * period boundary and tenth-of-period grid lines. While unlocked, each render schedules another
 * regen so the chart keeps moving.
 */
using System;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueTrackerAttributes : GH_ResizableAttributes<GH_ValueTracker>
    {
        private class GraphPath
        {
            /// <summary>
            /// One screen point per recorded sample, plus one extra trailing point added in
            /// RenderGraphs.
            /// </summary>
            public PointF[] m_data;
            public GraphPath(int size)
            {
                m_data = new PointF[size];
            }
        }
        private class GraphEdges
        {
            private PointF[] m_lower;
            private PointF[] m_upper;
            public GraphEdges(GraphPath[] graphs)
            {
                // With fewer than two graphs there is no band, so both arrays stay null and
                // RenderRegion draws nothing.
                if (graphs == null)
                {
                    return;
                }
                if (graphs.Length < 2)
                {
                    return;
                }
                m_lower = (PointF[])graphs[0].m_data.Clone();
                m_upper = (PointF[])graphs[0].m_data.Clone();

                // For each sample column, keeps the smallest and the largest screen Y across all
                // graphs. Screen Y grows downward, so m_lower holds the topmost point and m_upper
                // the bottommost. All graphs are assumed to have the same length as the first.
                for (int i = 0; i <= m_lower.Length - 1; i++)
                {
                    float a = m_lower[i].Y;
                    float num = m_upper[i].Y;
                    for (int j = 1; j <= graphs.Length - 1; j++)
                    {
                        a = Math.Min(a, graphs[j].m_data[i].Y);
                        num = Math.Max(num, graphs[j].m_data[i].Y);
                    }
                    m_lower[i].Y = a;
                    m_upper[i].Y = num;
                }
            }
            public void RenderRegion(Graphics G, Rectangle rec, Color col)
            {
                if (m_lower == null)
                {
                    return;
                }
                if (m_upper == null)
                {
                    return;
                }
                var graphicsPath = this.GetRegion();
                if (graphicsPath != null)
                {

                    var color = GH_GraphicsUtil.BlendColour(Color.FromArgb(50, 150, 150, 150), col, 0.25);
                    var linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rec, color, col, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    linearGradientBrush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                    G.FillPath(linearGradientBrush, graphicsPath);
                    linearGradientBrush.Dispose();
                    graphicsPath.Dispose();
                }
                var pen = new Pen(Color.Black, 2.5f);
                pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                G.DrawLines(pen, m_lower);
                for (int i = 0; i <= m_lower.Length - 2; i++)
                {
                    // The second edge is drawn only on segments where it differs from the first,
                    // so a single line is drawn where all graphs coincide.
                    if (m_upper[i].Y != m_lower[i].Y || m_upper[i + 1].Y != m_lower[i + 1].Y)
                    {
                        G.DrawLine(pen, m_upper[i], m_upper[i + 1]);
                    }
                }
                pen.Dispose();
            }
            private System.Drawing.Drawing2D.GraphicsPath GetRegion()
            {
                // m_lower is reversed so the path runs back along one edge and forward along the
                // other, which makes a closed band. It is reversed again afterwards because
                // RenderRegion still draws m_lower as a polyline in its original order.
                Array.Reverse(m_lower);
                var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath.AddLines(m_lower);
                graphicsPath.AddLines(m_upper);
                graphicsPath.CloseFigure();
                Array.Reverse(m_lower);
                return graphicsPath;
            }
        }

        GH_Capsule m_object_box;

        public GH_ValueTrackerAttributes(GH_ValueTracker owner)
          : base(owner)
        {
            // Default size 200 by 100. Layout moves this rectangle to Pivot and keeps it at least
            // MinimumSize.
            this.Bounds = new System.Drawing.Rectangle(0, 0, 200, 100);
        }

        protected override Size MinimumSize
        {
            get
            {
                return new Size(100, 50);
            }
        }
        protected override Padding SizingBorders
        {
            get
            {
                // Six-pixel resize borders, matching the 6-pixel inset that Render uses for the
                // chart area.
                return new Padding(6);
            }
        }

        protected override void Layout()
        {
            RectangleF rec = (RectangleF)GH_Convert.ToRectangle(Bounds);
            rec.Location = Pivot;
            if (rec.Width < MinimumSize.Width)
            {
                rec.Width = MinimumSize.Width;
            }
            if (rec.Height < MinimumSize.Height)
            {
                rec.Height = MinimumSize.Height;
            }
            Bounds = rec;
        }

        public override void ExpireLayout()
        {
            base.ExpireLayout();
            // Dropping the capsule makes PrepareForRender build a new one for the new bounds.
            if (m_object_box != null)
            {
                m_object_box.Dispose();
                m_object_box = null;
            }
        }
        protected override void PrepareForRender(GH_Canvas canvas)
        {
            if (m_object_box == null)
            {
                // The frame uses the error palette while the owner has runtime errors, and the
                // hidden palette otherwise.
                if (Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error)
                {
                    m_object_box = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Error, 5, 16);
                }
                else
                {
                    m_object_box = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Hidden, 5, 16);
                }
                m_object_box.AddInputGrip(InputGrip.Y);
                m_object_box.AddOutputGrip(OutputGrip.Y);
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel == GH_CanvasChannel.Wires)
            {
                if (Owner.SourceCount > 0)
                {
                    RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
                }
            }
            if (channel == GH_CanvasChannel.Objects)
            {
                RectangleF rec = this.Bounds;
                // Skips drawing when the bounds, with a 10-unit margin, are outside the viewport.
                if (!canvas.Viewport.IsVisible(ref rec, 10))
                {
                    return;
                }
                if (m_object_box == null)
                {
                    return;
                }
                m_object_box.Render(graphics, Selected, Owner.Locked, true);
                var rec2 = GH_Convert.ToRectangle(Bounds);
                rec2.Inflate(-6, -6);
                if (Owner.Locked)
                {
                    graphics.FillRectangle(Brushes.LightGray, rec2);
                    m_object_box.RenderEngine.RenderIcon(graphics, Owner.Icon_24x24_Locked, 0, 0);
                    GH_GraphicsUtil.ShadowRectangle(graphics, rec2, 10, 50);
                    graphics.DrawRectangle(Pens.Black, rec2);
                }
                else
                {
                    graphics.FillRectangle(Brushes.White, rec2);
                    try
                    {
                        // Any exception while drawing the graphs or the timeline replaces the
                        // chart with a yellow and black hatch instead of ending the render.
                        this.RenderGraphs(graphics, rec2);
                        this.RenderTimeLine(graphics, rec2);
                    }
                    catch (Exception)
                    {
                        var hatchBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal, Color.Yellow, Color.Black);
                        graphics.FillRectangle(hatchBrush, rec2);
                        hatchBrush.Dispose();
                    }
                    GH_GraphicsUtil.ShadowRectangle(graphics, rec2, 10, 50);
                    graphics.DrawRectangle(Pens.Black, rec2);
                    // Schedules another regen with Owner.m_update, so the unlocked chart keeps
                    // scrolling as time passes. Locked trackers are not rescheduled.
                    canvas.ScheduleRegen(Owner.m_update);
                }
            }
        }

        private void RenderGraphs(Graphics G, System.Drawing.Rectangle rec)
        {
            if (Owner.Recording == null)
            {
                return;
            }
            if (Owner.Recording.Count == 0)
            {
                return;
            }
            double min = 0.0;
            double max = 0.0;
            // The recording's own min and max are used when auto-domain is on or the user domain
            // is invalid. Otherwise the user domain is used.
            if (Owner.m_autodomain || !Owner.m_domain.IsValid)
            {
                min = Owner.Recording.MinimumValue;
                max = Owner.Recording.MaximumValue;
            }
            else
            {
                min = Owner.m_domain.Min;
                max = Owner.m_domain.Max;
            }
            // A flat or inverted range is widened to one unit either side of its midpoint. For
            // example, all values equal to 5 give 4 to 6, which avoids dividing by zero in scale.
            if (min >= max)
            {
                double mid = 0.5 * (min + max);
                min = mid - 1.0;
                max = mid + 1.0;
            }
            double scale = 1.0 / (max - min);
            long ticks = DateTime.Now.Ticks;
            // The visible window runs from Period seconds ago at the left edge to now at the right
            // edge.
            long start = ticks - Owner.Period * TimeSpan.TicksPerSecond;
            int count = Owner.Recording.Count;
            int graphCount = Owner.Recording[0].m_data.Length;
            GraphPath[] array = new GraphPath[graphCount];
            for (int i = 0; i <= graphCount - 1; i++)
            {
                array[i] = new GraphPath(count + 1);
            }
            for (int j = 0; j <= count - 1; j++)
            {
                GH_ValueTracker.VT_DataPoint vT_DataPoint = Owner.Recording[j];
                // A sample's X is its age within that window. For example, with Period 10, a
                // sample 2.5 seconds old has fraction 0.75 and sits three quarters across.
                double fraction = ((vT_DataPoint.m_time - start) / (double)(ticks - start));
                float x = Convert.ToSingle(rec.Left + fraction * rec.Width);
                for (int k = 0; k <= graphCount - 1; k++)
                {
                    double val = (vT_DataPoint.m_data[k] - min) * scale;
                    // Values map from min at the bottom edge to max at the top edge.
                    float y = Convert.ToSingle(rec.Bottom - val * rec.Height);
                    array[k].m_data[j].X = x;
                    array[k].m_data[j].Y = y;
                }
            }
            for (int l = 0; l <= graphCount - 1; l++)
            {
                // Each polyline gets an extra point just past the right edge at the last sample's
                // height, so the latest value is drawn flat up to now. The clip hides the
                // overshoot.
                array[l].m_data[count].X = rec.Right + 5;
                array[l].m_data[count].Y = array[l].m_data[count - 1].Y;
            }
            G.SetClip(rec);
            var graphEdges = new GraphEdges(array);
            graphEdges.RenderRegion(G, rec, Owner.m_graphcolour);
            // The line alpha depends on the number of graphs.
            int alpha = GH_GraphicsUtil.BlendInteger(1.0, 10.0, 200, 50, array.Length);
            Color color = Color.FromArgb(alpha, Color.Black);
            float width = 1f;
            Pen pen = new Pen(color, width);
            pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            for (int m = 0; m <= graphCount - 1; m++)
            {
                G.DrawLines(pen, array[m].m_data);
            }
            G.ResetClip();
            pen.Dispose();
        }
        private void RenderTimeLine(Graphics G, System.Drawing.Rectangle rec)
        {
            DateTime now = DateTime.Now;
            long ticks = now.Ticks;
            long t = ticks - Owner.Period * TimeSpan.TicksPerSecond;
            // Marker time t2 is the start of the hour plus the largest whole number of periods
            // that fit before now. For example, with Period 60 at 14:23:45 it is 14:23:00, which
            // lies 15 of the 60 visible seconds from the left, so it is a quarter of the way
            // across.
            long hourStart = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).Ticks;
            long period = Owner.Period * TimeSpan.TicksPerSecond;
            long periods = ((ticks - hourStart) / period);
            long t2 = hourStart + periods * period;
            int x = MapOntoTimeLine(t, ticks, t2, rec);
            G.DrawLine(Pens.DarkRed, x, rec.Top, x, rec.Bottom);
            Pen pen = new Pen(Color.FromArgb(30, Color.Black), 1f);
            // Faint grid lines every tenth of a period after the marker, stopping at the right
            // edge.
            for (int i = 1; i <= 9; i++)
            {
                long t3 = t2 + Convert.ToInt64(0.1 * i * period);
                float lineX = MapOntoTimeLineSmooth(t, ticks, t3, rec);
                if (lineX >= rec.Right)
                {
                    break;
                }
                G.DrawLine(pen, lineX, rec.Top, lineX, rec.Bottom);
            }
            // The same spacing before the marker, stopping at the left edge.
            for (int j = -1; j >= -9; j += -1)
            {
                long t3 = t2 + Convert.ToInt64(0.1 * j * period);
                float lineX = MapOntoTimeLineSmooth(t, ticks, t3, rec);
                if (lineX <= rec.Left)
                {
                    break;
                }
                G.DrawLine(pen, lineX, rec.Top, lineX, rec.Bottom);
            }
            pen.Dispose();
            GH_GraphicsUtil.RenderBalloonTag(G, new DateTime(t2).ToLongTimeString(), new PointF(x, rec.Bottom), rec);
        }
        private int MapOntoTimeLine(long t0, long t1, long t, Rectangle timeline)
        {
            // Linear map from time range t0..t1 onto the rectangle width, floored to whole pixels.
            // Times outside the range land outside the rectangle.
            double num = ((t - t0) / (double)(t1 - t0));
            return timeline.X + Convert.ToInt32(Math.Floor(num * timeline.Width));
        }
        private float MapOntoTimeLineSmooth(long t0, long t1, long t, Rectangle timeline)
        {
            // Same mapping as MapOntoTimeLine but kept as a float, so grid lines move smoothly
            // between pixels.
            double num = ((t - t0) / (double)(t1 - t0));
            return (float)(timeline.X + Convert.ToSingle(num * timeline.Width));
        }
    }
}
