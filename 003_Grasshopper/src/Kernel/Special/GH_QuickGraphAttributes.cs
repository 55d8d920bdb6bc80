using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Draws the graphs of a quick graph inside a resizable box: every branch is one line, the
    /// values spread evenly from left to right and scaled so the overall minimum sits at the bottom
    /// and the maximum at the top.
    /// </summary>
    public class GH_QuickGraphAttributes : GH_ResizableAttributes<GH_QuickGraph>
    {
        private GH_Capsule m_object_box;

        public GH_QuickGraphAttributes(GH_QuickGraph owner)
          : base(owner)
        {
            // A new graph starts 150 by 100 units.
            this.Bounds = new Rectangle(0, 0, 150, 100);
        }

        protected override Size MinimumSize
        {
            get { return new Size(50, 50); }
        }
        protected override Padding SizingBorders
        {
            get { return new Padding(6); }
        }

        protected override void Layout()
        {
            // Bounds keep their size (at least MinimumSize) and sit at the pivot.
            RectangleF rec = (RectangleF)GH_Convert.ToRectangle(Bounds);
            // The size is kept but the box is moved to the pivot.
            rec.Location = Pivot;
            // A stored size below 50 by 50 is raised to the minimum here.
            rec.Width = Math.Max(rec.Width, MinimumSize.Width);
            rec.Height = Math.Max(rec.Height, MinimumSize.Height);
            Bounds = rec;
        }

        public override void ExpireLayout()
        {
            base.ExpireLayout();
            // Dropping the capsule makes the next PrepareForRender rebuild it with the current
            // bounds and palette.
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
                // The palette is fixed when the capsule is built. A change of message level shows
                // only after the layout expires.
                GH_Palette palette = Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error ? GH_Palette.Error : GH_Palette.Hidden;
                m_object_box = GH_Capsule.CreateCapsule(Bounds, palette, 5, 16);
                m_object_box.AddInputGrip(InputGrip.Y);
                m_object_box.AddOutputGrip(OutputGrip.Y);
            }
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Incoming wires are drawn only in the Wires channel, and the box only in the Objects
            // channel.
            if (channel == GH_CanvasChannel.Wires)
            {
                if (Owner.SourceCount > 0)
                    RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
                return;
            }
            if (channel != GH_CanvasChannel.Objects)
                return;

            RectangleF bounds = Bounds;
            if (!canvas.Viewport.IsVisible(ref bounds, 10))
                return;
            // Without a capsule, which PrepareForRender builds, nothing is drawn.
            if (m_object_box == null)
                return;

            m_object_box.Render(graphics, Selected, Owner.Locked, true);

            Rectangle plot = GH_Convert.ToRectangle(Bounds);
            // The plot is inset by 6 px, the same width as the sizing borders.
            plot.Inflate(-6, -6);
            graphics.FillRectangle(Owner.Locked ? Brushes.LightGray : Brushes.White, plot);
            // A locked graph shows a grey plot with no lines.
            if (!Owner.Locked)
                RenderGraphs(graphics, plot);
            GH_GraphicsUtil.ShadowRectangle(graphics, plot, 10, 50);
            graphics.DrawRectangle(Pens.Black, plot);
        }

        private void RenderGraphs(Graphics graphics, Rectangle plot)
        {
            List<List<double>> graphs = Owner.Graphs;
            if (graphs == null || graphs.Count == 0)
                return;

            // The clip keeps values outside 0 to 1 from drawing over the box edges.
            graphics.SetClip(plot);
            for (int g = 0; g < graphs.Count; g++)
            {
                List<double> graph = graphs[g];
                if (graph.Count == 0)
                    continue;

                // Each graph gets its own hue; a NaN (null or invalid value) breaks the line.
                Color colour = ColorFromHue(g, graphs.Count);
                using (Pen pen = new Pen(colour, 1.5f))
                {
                    List<PointF> run = new List<PointF>();
                    for (int i = 0; i < graph.Count; i++)
                    {
                        double value = graph[i];
                        if (double.IsNaN(value))
                        {
                            DrawRun(graphics, pen, run);
                            run.Clear();
                            continue;
                        }
                        // Five values across a 100 px plot fall every 25 px, so i = 2 lands at
                        // left + 50. A single value is centred.
                        float x = graph.Count == 1 ? plot.Left + 0.5f * plot.Width : plot.Left + plot.Width * i / (float)(graph.Count - 1);
                        // A value of 0 sits on the bottom edge and 1 on the top. A value of 0.25
                        // in an 80 px high plot is drawn 20 px above the bottom.
                        float y = plot.Bottom - (float)(value * plot.Height);
                        run.Add(new PointF(x, y));
                    }
                    DrawRun(graphics, pen, run);
                }
            }
            graphics.ResetClip();
        }
        private static void DrawRun(Graphics graphics, Pen pen, List<PointF> run)
        {
            // DrawLines needs at least two points, so a run of one point is drawn as a 3 px
            // circle.
            if (run.Count == 1)
                graphics.DrawEllipse(pen, run[0].X - 1.5f, run[0].Y - 1.5f, 3f, 3f);
            else if (run.Count > 1)
                graphics.DrawLines(pen, run.ToArray());
        }
        private static Color ColorFromHue(int index, int count)
        {
            // A single graph is drawn in black.
            if (count <= 1) return Color.Black;
            // Hues run from 0 to 300 degrees so the last graph does not wrap back to red. With
            // three graphs, index 1 gives h = 2.5, which is sector 2 with f = 0.5, giving (0, 200,
            // 100).
            double h = 300.0 * index / (count - 1) / 60.0;
            int sector = (int)Math.Floor(h);
            double f = h - sector;
            int q = (int)Math.Round(200 * (1 - f)), t = (int)Math.Round(200 * f);
            switch (sector)
            {
                case 0: return Color.FromArgb(200, t, 0);
                case 1: return Color.FromArgb(q, 200, 0);
                case 2: return Color.FromArgb(0, 200, t);
                case 3: return Color.FromArgb(0, q, 200);
                // The default case covers sectors 4 and 5. The last graph has h = 5 and f = 0,
                // which gives (0, 0, 200).
                default: return Color.FromArgb(t, 0, 200);
            }
        }
    }
}
