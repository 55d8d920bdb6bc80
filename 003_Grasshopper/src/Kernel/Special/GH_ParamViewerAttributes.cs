/*
 * Canvas attributes for a parameter viewer box that either lists its source's data paths with item
 * counts in a scrollable text stack, or draws a graphic tree. Mouse down chooses between dragging
 * the scroll grip and resizing from a border, mouse move applies that drag, and mouse up ends it.
 * The cached stack m_stack is built lazily by rendering or AdjustLayout and is discarded by
 * ExpireLayout. The drag handlers save and restore it around ExpireLayout so that scrolling and
 * resizing do not rebuild it. m_grip_rec is written when the scroll bar is rendered and read by
 * the hit tests, so the grip can only be hit after a paths render.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.StringDisplay;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Plugin;

using System.Collections.Generic;


namespace Grasshopper.Kernel.Special
{
    public class GH_ParamViewerAttributes : GH_Attributes<GH_ParamViewer>
    {
        #region fields / types
        /// <summary>
        /// Records which drag, if any, the current left-button press started.
        /// </summary>
        private enum GH_PanelMouseOperation : int
        {
            None,
            Resize,
            Scroll
        }
        private GH_PanelMouseOperation m_mouse_operation = GH_PanelMouseOperation.None;

        private GH_ResizeBorder m_sizing_border = null;
        /// <summary>
        /// NaN marks that no scroll drag is in progress; the mouse-move handler checks X for NaN
        /// before scrolling.
        /// </summary>
        private PointF m_scroll_start = new PointF(float.NaN, float.NaN);
        /// <summary>
        /// Holds the owner's ScrollRatio at the moment the drag began; each move adds the total
        /// drag offset to this value instead of accumulating small steps.
        /// </summary>
        private double m_scroll_value = 0.0;

        /// <summary>
        /// Stays empty until RenderScrollBar fills it through its ref argument.
        /// </summary>
        private Rectangle m_grip_rec = Rectangle.Empty;
        private GH_StringList<GH_ParamPathEntry> m_stack = null;
        
        #endregion

        #region IGH_Attributes Implementation
        public GH_ParamViewerAttributes(GH_ParamViewer owner) : base(owner)
        {
            // The initial box is 200 by 100 at the origin; Layout later moves it to the Pivot.
            Bounds = new RectangleF(0, 0, 200, 100);
        }
        public override string PathName
        {
            get
            {
                return "Param Viewer";
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button != MouseButtons.Left) { return GH_ObjectResponse.Ignore; }

            //Check scroll bar
            RectangleF r = ScrollGripRec;
            // The grip is tested before the borders, so where the grip overlaps a border strip,
            // the click scrolls.
            if (!r.IsEmpty && r.Contains(e.CanvasLocation))
            {
                m_scroll_start = e.CanvasLocation;
                m_scroll_value = Owner.ScrollRatio;
                m_mouse_operation = GH_PanelMouseOperation.Scroll;
                return GH_ObjectResponse.Capture;
            }

            // 6 is the border thickness, and the same value is used for hover testing so cursor
            // and click zones match.
            List<GH_Border> borders = GH_Border.CreateBorders(Bounds, 6);
            foreach (GH_Border border in borders)
            {
                if (border.Region.Contains(e.CanvasLocation))
                {
                    m_sizing_border = new GH_ResizeBorder(border);
                    // The 60 by 40 minimum passed to the resizer matches the clamp applied in
                    // Layout.
                    m_sizing_border.Setup(this, e.CanvasLocation, new SizeF(60, 40));
                    m_mouse_operation = GH_PanelMouseOperation.Resize;
                    return GH_ObjectResponse.Capture;
                }
            }

            // Clicks in the interior start no drag and are left to the default handling.
            m_mouse_operation = GH_PanelMouseOperation.None;
            return GH_ObjectResponse.Ignore;
        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            GH_ObjectResponse rc = GH_ObjectResponse.Ignore;

            // Both checks run independently, and either one makes the result Release so the canvas
            // ends its capture.
            if (m_mouse_operation == GH_PanelMouseOperation.Scroll)
            {
                m_scroll_start = new PointF(float.NaN, float.NaN);
                rc = GH_ObjectResponse.Release;
            }

            if (m_sizing_border != null)
            {
                m_sizing_border = null;
                rc = GH_ObjectResponse.Release;
            }

            m_mouse_operation = GH_PanelMouseOperation.None;
            return rc;
        }
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // With no button pressed the handler only updates the cursor: the default cursor over
            // the grip, or the border's sizing cursor over a border.
            if (e.Button == MouseButtons.None)
            {
                RectangleF r = ScrollGripRec;
                if (!r.IsEmpty && r.Contains(e.CanvasLocation))
                {
                    sender.Cursor = Cursors.Default;
                    return GH_ObjectResponse.Handled;
                }

                List<GH_Border> borders = GH_Border.CreateBorders(Bounds, 6);

                foreach (GH_Border border in borders)
                {
                    if (border.Region.Contains(e.CanvasLocation))
                    {
                        sender.Cursor = border.Size_Cursor;

                        // A border whose Topology is None still sets its cursor, but the event is
                        // not claimed.
                        if (border.Topology == GH_BorderTopology.None)
                            return GH_ObjectResponse.Ignore;
                        else
                            return GH_ObjectResponse.Handled;
                    }
                }

                return GH_ObjectResponse.Ignore;
            }

            if (e.Button == MouseButtons.Left)
            {
                if (m_mouse_operation == GH_PanelMouseOperation.Scroll && !float.IsNaN(m_scroll_start.X))
                {
                    // Example: a scroll bar 98 high with a 20-high grip gives a span of 78, so
                    // dragging 39 pixels down adds 0.5 to the starting ratio.
                    float delta = e.CanvasY - m_scroll_start.Y;
                    float span = this.ScrollBarRec.Height - this.ScrollGripRec.Height;
                    float ratio = delta / span;
                    Owner.ScrollRatio = m_scroll_value + ratio;

                    // ExpireLayout nulls m_stack, so it is saved and restored here to keep the
                    // built entries while only the scroll position changes.
                    var temp = m_stack;
                    ExpireLayout();
                    m_stack = temp;

                    sender.Refresh();
                    return GH_ObjectResponse.Handled;
                }

                if (m_mouse_operation == GH_PanelMouseOperation.Resize && m_sizing_border != null)
                {
                    RectangleF bounds = default(RectangleF);
                    PointF pivot = default(PointF);
                    // Solve writes the new bounds and pivot into the two locals through their ref
                    // arguments.
                    m_sizing_border.Solve(e.CanvasLocation, ref bounds, ref pivot);

                    Pivot = pivot;
                    Bounds = bounds;

                    var temp = m_stack;
                    ExpireLayout();
                    m_stack = temp;

                    // The kept entries still carry the old widths, so each box is stretched to the
                    // new content width; their heights are left unchanged.
                    if (m_stack != null)
                    {
                        int width = StringContentRec.Width;
                        foreach (GH_ParamPathEntry entry in m_stack)
                        {
                            Rectangle box = entry.BoundingBox;
                            box.Width = width;
                            entry.BoundingBox = box;
                        }
                    }
                    sender.Refresh();
                    return GH_ObjectResponse.Handled;
                }
            }

            return GH_ObjectResponse.Ignore;
        }

        /// <summary>
        /// Any double click is passed to the owner's display-toggle menu handler with a null sender
        /// and null arguments.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            Owner.Menu_ToggleDisplayClicked(null, null);
            return GH_ObjectResponse.Handled;
        }
        /// <summary>
        /// Dropping the stack makes the next render rebuild it from the source's current data.
        /// </summary>
        public override void ExpireLayout()
        {
            base.ExpireLayout();
            m_stack = null;
        }
        #endregion

        /// <summary>
        /// The box is moved to the Pivot, rounded to whole pixels, and clamped to at least 60 by
        /// 40.
        /// </summary>
        protected override void Layout()
        {
            RectangleF bounds = Bounds;
            bounds.Location = Pivot;
            bounds = GH_Convert.ToRectangle(bounds);

            if (bounds.Width < 60) { bounds.Width = 60; }
            if (bounds.Height < 40) { bounds.Height = 40; }
            Bounds = bounds;
        }

        /// <summary>
        /// Example: bounds of (0,0,200,100) give a content area of (8,1,184,98).
        /// </summary>
        public Rectangle StringContentRec
        {
            get
            {
                Rectangle rec = GH_Convert.ToRectangle(Bounds);
                rec.Inflate(-8, -1);
                return rec;
            }
        }
        /// <summary>
        /// Example: bounds of (0,0,200,100) are inset to (1,1,198,98) and then narrowed to the 8
        /// pixels at the right, giving (191,1,8,98).
        /// </summary>
        public Rectangle ScrollBarRec
        {
            get
            {
                Rectangle rec = GH_Convert.ToRectangle(Bounds);
                rec.Inflate(-1, -1);
                rec.X = rec.Right - 8;
                rec.Width = 8;

                return rec;
            }
        }
        public Rectangle ScrollGripRec
        {
            get
            {
                return m_grip_rec;
            }
        }
        /// <summary>
        /// Resizes the box height to fit the stack while keeping its vertical centre. Example: Y=0
        /// with height 100 and a stack height of 45 gives a height of 50 and a centre of 50, so Y
        /// becomes 25.
        /// </summary>
        public void AdjustLayout()
        {
            if (Owner.DisplayGraph) { return; }

            if (m_stack == null) 
            { CreateStack(); }

            int height = m_stack.BoundingBox.Height + 5;
            // Content taller than 600 pixels keeps the current size and is reached by scrolling
            // instead.
            if (height > 600) { return; }

            float width = Bounds.Width;
            float old_height = Bounds.Height;
            if (old_height == height) { return; }

            PointF center = new PointF(Bounds.X + 0.5f * width, Bounds.Y + 0.5f * old_height);
            Bounds = new RectangleF(Bounds.X, center.Y - 0.5f * height, width, height);
            Bounds = GH_Convert.ToRectangle(Bounds);
            Pivot = Bounds.Location;

            // This discards the stack built above; the next render rebuilds it for the new size.
            ExpireLayout();
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            switch (channel)
            {
                case GH_CanvasChannel.Wires:
                    this.RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
                    break;
                case GH_CanvasChannel.Objects:
                    RectangleF b = base.Bounds;
                    // Boxes outside the viewport, with a 10-pixel margin, skip drawing entirely.
                    if (!canvas.Viewport.IsVisible(ref b, 10f))
                    {
                        break;
                    }
                    GH_Capsule a = GH_Capsule.CreateCapsule(base.Bounds, GH_Palette.Hidden, 3, 12);
                    a.AddInputGrip(InputGrip.Y);
                    a.AddOutputGrip(OutputGrip.Y);
                    a.Render(graphics, this.Selected, base.Owner.Locked, true);
                    a.Dispose();
                    if (!Owner.DisplayGraph)
                    {
                        this.RenderPaths(canvas);
                    }
                    else
                    {
                        this.RenderTree(canvas);
                    }
                    break;
            }
        }

        #region string stack drawing
        /// <summary>
        /// Builds the display lines. There are four cases: no source, more than one source, null
        /// data, and empty data each produce explanatory text. Otherwise the stack gets a header
        /// line followed by one entry per branch, giving the path and the item count.
        /// </summary>
        private void CreateStack()
        {
            m_stack = new GH_StringList<GH_ParamPathEntry>();
            if (Owner.SourceCount == 0)
                m_stack.AppendItem(new GH_ParamPathEntry("No source"));
            else if (Owner.SourceCount > 1)
            {
                m_stack.AppendItem(new GH_ParamPathEntry("Param viewers can only be"));
                m_stack.AppendItem(new GH_ParamPathEntry("connected to a single source"));
            }
            else
            {
                IGH_Structure data = Owner.Sources[0].VolatileData;
                if (data == null)
                    m_stack.AppendItem(new GH_ParamPathEntry("Null"));
                else if (data.IsEmpty)
                    m_stack.AppendItem(new GH_ParamPathEntry("Empty"));
                else
                {
                    m_stack.AppendItem(new GH_ParamPathEntry(String.Format("Data with {0} branches", data.PathCount)));
                    for (int i = 0; i <= data.PathCount - 1; i++)
                    {
                        m_stack.AppendItem(new GH_ParamPathEntry(data.Path(i), data.Branch(i).Count));
                    }
                }
            }
            
            // The cache is built against the current content area before the entry sizes are
            // adjusted below.
            m_stack.BuildCache(StringContentRec);
          
            // A single message entry fills the whole content area, and near alignment places it at
            // the start.
            if (m_stack.Count == 1)
            {
                m_stack[0].BoundingBox = new Rectangle(0, 0, StringContentRec.Width, StringContentRec.Height);
                m_stack.StackAlignment = StringAlignment.Near;
            }
            else
            {
                // The count column is made the same width in every row: the widest measured count
                // text, at least 25, plus 2. Example: measured widths of 30 and 41 give a width of
                // 43 for every row.
                int minimum = 25;
                for (int i = 0; i <= m_stack.Count - 1; i++)
                {
                    minimum = Math.Max(minimum, m_stack[i].MinimumCountColumnWidth);
                }

                for (int i = 0; i <= m_stack.Count - 1; i++)
                {
                    m_stack[i].CountColumnWidth = minimum + 2;
                }
            }
        }

        private void RenderPaths(GH_Canvas canvas)
        {
            canvas.SetSmartTextRenderingHint();
            
            if (m_stack == null)
            {
                CreateStack();
            }

            // Besides drawing the bar, this writes the grip rectangle back into m_grip_rec, which
            // the mouse hit tests use.
            m_stack.RenderScrollBar(canvas.Graphics, ScrollBarRec, Owner.ScrollRatio, ref m_grip_rec);


            RectangleF frame = Bounds;
            frame.Inflate(-1f, -1f);
            // Clipping to the frame inset by 1 keeps rows that are scrolled partly out of view
            // from painting over the capsule edge.
            canvas.Graphics.SetClip(frame);
            m_stack.RenderItems(canvas.Graphics, StringContentRec, Owner.ScrollRatio);

            
            canvas.Graphics.ResetClip();
        }


        private void RenderTree(GH_Canvas canvas)
        {
            // Without a graphic tree, a warning icon is drawn at the centre of the box instead.
            if (Owner.GraphicTree == null)
            {
                RectangleF frame = Bounds;
                frame.Inflate(-3f, -3f);
                canvas.Graphics.SetClip(frame);
                int x = Convert.ToInt32(0.5 * (Bounds.Left + Bounds.Right));
                int y = Convert.ToInt32(0.5 * (Bounds.Top + Bounds.Bottom));
                GH_GraphicsUtil.RenderUnscaledIcon(canvas.Graphics, Resources.Res_SignalIcons.Warning_40x40, x, y);
                canvas.Graphics.ResetClip();
                return;
            }

            GH_GraphicTreeDisplayArgs display_settings = Owner.GraphicTreeArgs;
            if (display_settings == null) { return; }
            
            display_settings.SetupViewport(canvas.Viewport);
            // The tree radius is 45% of the shorter side; for example, a 200 by 100 box gives a
            // radius of 45.
            display_settings.radius = Math.Min(0.45f * Bounds.Width, 0.45f * Bounds.Height);
            display_settings.origin = new PointF(0.5f * (Bounds.Left + Bounds.Right), 0.5f * (Bounds.Top + Bounds.Bottom));

            canvas.Graphics.SetClip(Bounds);
            Owner.GraphicTree.RenderWires_Organic(canvas.Graphics, display_settings);
            Owner.GraphicTree.RenderNodes(canvas.Graphics, display_settings);

            // The tags are drawn with an identity transform and then the saved canvas transform is
            // restored.
            Matrix m = canvas.Graphics.Transform;
            canvas.Graphics.ResetTransform();

            Rectangle texts_display = GH_Convert.ToRectangle(canvas.Viewport.ProjectRectangle(Bounds));
            
            canvas.Graphics.ResetClip();
            Owner.GraphicTree.RenderTags(canvas.Graphics, display_settings);

            canvas.Graphics.Transform = m;
        }

        /// <summary>
        /// A list row of one of two kinds: a path row with an item count, or a message row whose
        /// count text stays null. ComputeSize and RenderItem both choose their behaviour based on
        /// that null.
        /// </summary>
        private class GH_ParamPathEntry : GH_FormattedListItem
        {
            private string m_countText;
            private int m_countColumnWidth = 50;

            public GH_ParamPathEntry(Data.GH_Path path, int count)
            {
                Text = path.ToString();
                Font = GH_FontServer.ConsoleSmall;
                Colour = Color.FromArgb(220, Color.Black);
                Alignment = StringAlignment.Near;
                m_countText = String.Format("N = {0}", count);

            }
            public GH_ParamPathEntry(string text)
            {
                Text = text;
                Font = GH_FontServer.StandardItalic;
                Colour = Color.FromArgb(220, Color.Black);
                Alignment = StringAlignment.Near;
            }


            /// <summary>
            /// Message rows report 0, so they never widen the shared count column.
            /// </summary>
            public int MinimumCountColumnWidth
            {
                get
                {
                    if (m_countText == null) { return 0; }
                    if (m_countText.Length == 0) { return 0; }

                    Size size = GH_FontServer.MeasureString(m_countText, Font);
                    return size.Width;
                }
            }
            public int CountColumnWidth
            {
                get
                {
                    return m_countColumnWidth;
                }
                set
                {
                    m_countColumnWidth = value;
                }
            }
            /// <summary>
            /// Message rows are 22 pixels tall and path rows are 15.
            /// </summary>
            public override Size ComputeSize(int layoutWidth)
            {
                if (m_countText == null)
                {
                    return new Size(layoutWidth, 22);
                }
                else
                {
                    return new Size(layoutWidth, 15);
                }
            }
            public override void RenderItem(Graphics G, Rectangle destination)
            {
                if (m_countText == null)
                {
                    SolidBrush b = new SolidBrush(Colour);

                    //simple rendering- no text columns
                    G.DrawString(Text, Font, b, destination, GH_TextRenderingConstants.NearCenter);

                    b.Dispose();
                }
                else
                {
                    // The count column is the rightmost m_countColumnWidth pixels, clipped to the
                    // destination, and the path text gets the rest. Example: a destination width
                    // of 184 and a column of 43 leave 141 pixels for the path.
                    Rectangle d = destination;
                    d.Width = m_countColumnWidth;
                    d.X = destination.Right - m_countColumnWidth;
                    d = Rectangle.Intersect(d, destination);

                    Rectangle t = destination;
                    t.Width = t.Width - d.Width;

                    
                    SolidBrush b = new SolidBrush(Colour);
                    // Sections 1 pixel wide or less are skipped, so a narrow box may show only the
                    // count or only the path.
                    if (t.Width > 1)
                    {
                        G.DrawString(Text, Font, b, t, GH_TextRenderingConstants.NearCenter);
                    }
                    if (d.Width > 1)
                    {
                        G.DrawString(m_countText, Font, b, d, GH_TextRenderingConstants.NearCenter);
                    }

                    b.Dispose();
                }
            }
        }
        #endregion
    }
}
