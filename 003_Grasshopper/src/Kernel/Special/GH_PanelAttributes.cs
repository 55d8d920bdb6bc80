/*
 * Draws a canvas panel and handles its mouse and keyboard interaction; the panel shows either its
 * own user text or the strings flowing into it. Layout turns Bounds, the title font and three
 * margins into panel, title, content, scroller, index-column and item rectangles. CreateStack
 * builds a cached list of formatted items (branch path headers, one row per entry, or a single
 * text block), which Render draws clipped to the content area along with a scroll bar. A fade
 * animator decides when zoomed-in controls appear: nine icon buttons around the panel centre and
 * three dashed margin lines, whose screen positions are captured while drawing and then hit-tested
 * by the mouse handlers, so they depend on the last render. Mouse-down either applies a property
 * change with an undo record or captures the mouse for a scroll or margin drag, which mouse-move
 * continues and mouse-up ends.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.StringDisplay;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Attributes for a GH_Panel with the inherited resizing behaviour. Bounds and the layout
    /// rectangles are in canvas coordinates, while button regions, margin lines and the scroll-grip
    /// control rectangle are kept in screen (control) coordinates for hit-testing against
    /// e.ControlLocation.
    /// </summary>
    public class GH_PanelAttributes : GH_ResizableAttributes<GH_Panel>
    {
        #region Custom Sub Types
        /// <summary>
        /// Identifies what the mouse is over. Values 0 to 11 double as indices into m_zuiRegions,
        /// which has 12 slots. Margin and scroll values sit far above that range so they never
        /// collide with a button index.
        /// </summary>
        private enum ZuiElement
        {
            /// <summary>
            /// Returned when nothing relevant is under the point, and used as the idle mouse mode.
            /// </summary>
            None = -1,
            AlignLeft = 0,
            AlignCenter = 1,
            AlignRight = 2,
            DecreaseFont = 3,
            IncreaseFont = 4,
            PickFont = 5,
            DrawIndices = 6,
            DrawPaths = 7,
            PickColour = 8,
            Wrap = 9,
            SpecialCodes = 10,
            Multiline = 11,
            /// <summary>
            /// These two aliases bound the hit-test loop in RelevantElement. A new button beyond
            /// Multiline would need this bound and the size of m_zuiRegions raised together.
            /// </summary>
            MinButtonIndex = AlignLeft,
            MaxButtonIndex = Multiline,

            /// <summary>
            /// Margin elements have no region rectangle; they are found by the pointer being close
            /// to the drawn margin lines.
            /// </summary>
            MarginTop = 1000,
            MarginLeft = 1001,
            MarginRight = 1002,

            /// <summary>
            /// The scroll element is hit through the projected scroll-grip rectangle rather than
            /// through m_zuiRegions.
            /// </summary>
            Scroll = 2000
        }
        /// <summary>
        /// Header row for one branch path. Its height is one text line plus 6 pixels, whatever the
        /// text. It draws a separator line and a dark translucent fill across the whole row, then
        /// right-aligned, single-line, ellipsis-trimmed text inside the margins.
        /// </summary>
        private class PanelPathItem : GH_FormattedListItem
        {
            int m_marginLeft;
            int m_marginRight;

            /// <summary>
            /// Negative margins are clamped to zero, so the content rectangle can only shrink,
            /// never widen.
            /// </summary>
            public PanelPathItem(int marginLeft, int marginRight) 
            {
                m_marginLeft = Math.Max(marginLeft, 0);
                m_marginRight = Math.Max(marginRight, 0);
            }

            int Margins { get { return m_marginLeft + m_marginRight; } }

            /// <summary>
            /// Measuring "M" with a 1000-pixel layout width gives the height of a single line. For
            /// example, a 14-pixel line yields a 20-pixel row, and the row always takes the full
            /// layout width.
            /// </summary>
            public override Size ComputeSize(int layoutWidth) 
            {
                Size textSize = GH_FontServer.MeasureString("M", Font, 1000.0f);

                return new Size(layoutWidth, textSize.Height + 6);
            }
            public override void RenderItem(Graphics G, Rectangle destination) 
            {
                // Element 0 of the transform matrix is the horizontal scale, used here as the
                // canvas zoom. Below 0.5 nothing is drawn; the alphas below are blended with zoom
                // between 0.5 and 0.8.
                float zoom = G.Transform.Elements[0];
                if (zoom < 0.5f) return;
                int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, Colour.A, zoom);
                int cAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 255, zoom);
                int lineAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 80, zoom);
                int fillAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 40, zoom);

                var contentBounds = destination;
                // Only the text area respects the margins. The separator line and the fill still
                // use the full destination, so they span the whole panel width.
                contentBounds.X += m_marginLeft;
                contentBounds.Width -= Margins;

                Pen dPen = new Pen(Color.FromArgb(lineAlpha, Color.Black));
                G.DrawLine(dPen, destination.X, destination.Y, destination.Right, destination.Y);
                dPen.Dispose();
                SolidBrush dBrush = new SolidBrush(Color.FromArgb(fillAlpha, Color.Black));
                G.FillRectangle(dBrush, destination);
                dBrush.Dispose();

                var segmentBounds = contentBounds;
                // Keeps the right-aligned path text 10 pixels clear of the content's right edge.
                segmentBounds.Width -= 10;

                // NoWrap together with ellipsis trimming keeps a long path on its single measured
                // line.
                StringFormat textFormat = new StringFormat();
                textFormat.Alignment = StringAlignment.Far;
                textFormat.LineAlignment = StringAlignment.Center;
                textFormat.Trimming = StringTrimming.EllipsisCharacter;
                textFormat.FormatFlags = StringFormatFlags.NoWrap;

                dBrush = new SolidBrush(Color.FromArgb(alpha, Colour));
                G.DrawString(Text, Font, dBrush, segmentBounds, textFormat);
                dBrush.Dispose();

                textFormat.Dispose();
            }
        }
        /// <summary>
        /// A single block of text, used for sourceless multiline user text or for the faded "No
        /// data was collected…" message. It wraps within the available width, because no NoWrap
        /// flag is set.
        /// </summary>
        private class PanelFillItem : GH_FormattedListItem
        {
            int m_marginLeft;
            int m_marginRight;

            /// <summary>
            /// Negative margins are clamped to zero, as in the other item types.
            /// </summary>
            public PanelFillItem(int marginLeft, int marginRight) 
            {
                m_marginLeft   = Math.Max(marginLeft, 0);
                m_marginRight = Math.Max(marginRight, 0);
            }

            int Margins { get { return m_marginLeft + m_marginRight; } }

            public override Size ComputeSize(int layoutWidth) 
            {
                // Reserves the margins plus an 8-pixel pad, matching the 8 pixels RenderItem
                // removes. For example, width 160 with margins 10 and 10 measures the text at 132.
                layoutWidth -= Margins + 8;

                return GH_FontServer.MeasureString(Text, Font, layoutWidth);
            }
            /// <summary>
            /// Draws only at zoom 0.5 and above. The text alpha follows both zoom and the item
            /// colour's own alpha, so a faded placeholder stays faded.
            /// </summary>
            public override void RenderItem(Graphics G, Rectangle destination) 
            {
                float zoom = G.Transform.Elements[0];
                if (zoom < 0.5f) return;
                int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, Colour.A, zoom);
                int cAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 255, zoom);

                var contentBounds = destination;
                contentBounds.X += m_marginLeft;
                contentBounds.Width -= Margins;

                // A positive odd Type gives the row a faint dark stripe, producing alternating
                // shading.
                if (Type > 0 && Type % 2 == 1) {
                    int sAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.6, 0, 10, zoom);

                    SolidBrush dBrush = new SolidBrush(Color.FromArgb(sAlpha, Color.Black));
                    G.FillRectangle(dBrush, destination);
                    dBrush.Dispose();
                }

                var segmentBounds = contentBounds;
                segmentBounds.Width -= 8;

                // Alignment comes from the item, which CreateStack sets from DetermineAlignment.
                var entryAlignment = Alignment;

                StringFormat textFormat = new StringFormat();
                textFormat.Alignment = entryAlignment;
                textFormat.LineAlignment = StringAlignment.Center;
                textFormat.Trimming = StringTrimming.EllipsisCharacter;

                SolidBrush tBrush = new SolidBrush(Color.FromArgb(alpha, Colour));
                G.DrawString(Text, Font, tBrush, segmentBounds, textFormat);
                tBrush.Dispose();

                textFormat.Dispose();
            }
        }
        /// <summary>
        /// One data entry. Type carries the entry's index within its branch, and that index drives
        /// both the index label and the stripe parity.
        /// </summary>
        private class PanelEntryItem : GH_FormattedListItem
        {
            int m_indexWidth;
            int m_marginLeft;
            int m_marginRight;

            /// <summary>
            /// indexColumnWidth is the same width as the index column computed in Layout, so the
            /// labels line up with the separator line drawn in RenderItems.
            /// </summary>
            public PanelEntryItem(int index, int indexColumnWidth, int marginLeft, int marginRight)
            {
                // Entries 0, 2, 4… are left plain; entries 1, 3, 5… get the stripe in RenderItem.
                Type = index;
                m_indexWidth = Math.Max(indexColumnWidth, 0);
                m_marginLeft = Math.Max(marginLeft, 0);
                m_marginRight = Math.Max(marginRight, 0);
            }

            int Margins { get { return m_marginLeft + m_marginRight; } }

            /// <summary>
            /// Height depends on wrapping: a wrapped entry is measured against the reduced width
            /// and may span several lines, while an unwrapped entry is exactly one line tall.
            /// </summary>
            public override Size ComputeSize(int layoutWidth)
            {
                // Takes off the index column, both margins and an 8-pixel pad. For example, 160 −
                // (23 + 0 + 8) leaves 129 for the text.
                layoutWidth -= m_indexWidth + Margins + 8;

                // Must stay consistent with the NoWrap flag set in RenderItem, or the measured row
                // height and the drawn text will disagree.
                if (Wrap)
                    return GH_FontServer.MeasureString(Text, Font, layoutWidth);
                else
                    return new Size(layoutWidth, GH_FontServer.MeasureString(Text, Font).Height);
            }
            /// <summary>
            /// Draw order is stripe, then index label, then text, all inside the margin-reduced
            /// content bounds except the stripe, which spans the full row.
            /// </summary>
            public override void RenderItem(Graphics G, Rectangle destination)
            {
                float zoom = G.Transform.Elements[0];
                if (zoom < 0.5f) return;
                int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, Colour.A, zoom);
                int cAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 255, zoom);
                int sAlpha = GH_GraphicsUtil.BlendInteger(0.5, 0.6, 0, 10, zoom);

                var contentBounds = destination;
                contentBounds.X += m_marginLeft;
                contentBounds.Width -= Margins;

                // Uses the same odd-index rule as PanelFillItem, giving alternating stripes within
                // a branch.
                if (Type > 0 && Type % 2 == 1) {
                    SolidBrush dBrush = new SolidBrush(Color.FromArgb(sAlpha, Color.Black));
                    G.FillRectangle(dBrush, destination);
                    dBrush.Dispose();
                }

                // The index label uses cAlpha, which depends only on zoom. It therefore keeps full
                // strength even when the entry text is faded for <null> or <empty>.
                if (m_indexWidth > 0)
                {
                    var indexBounds = contentBounds;
                    // The 2-pixel reduction keeps the right-aligned number off the column
                    // separator line.
                    indexBounds.Width = m_indexWidth - 2;

                    StringFormat indexFormat = new StringFormat();
                    indexFormat.Alignment = StringAlignment.Far;
                    indexFormat.LineAlignment = StringAlignment.Center;
                    indexFormat.Trimming = StringTrimming.None;

                    SolidBrush iBrush = new SolidBrush(Color.FromArgb(cAlpha, Colour));
                    // Type holds the branch-local index, so numbering restarts at 0 in every
                    // branch.
                    G.DrawString(Type.ToString(), Font, iBrush, indexBounds, indexFormat);
                    iBrush.Dispose();

                    indexFormat.Dispose();
                }

                // Shifts the text past the index column and removes that column plus an 8-pixel
                // pad, mirroring ComputeSize.
                var segmentBounds = contentBounds;
                segmentBounds.Width -= m_indexWidth + 8;
                segmentBounds.X += m_indexWidth;

                StringFormat textFormat = new StringFormat();
                textFormat.Alignment = Alignment;
                textFormat.LineAlignment = StringAlignment.Center;
                textFormat.Trimming = StringTrimming.EllipsisCharacter;
                // Without NoWrap, GDI+ wraps within segmentBounds, matching the multi-line height
                // that ComputeSize returned.
                if (!Wrap) textFormat.FormatFlags = StringFormatFlags.NoWrap;

                SolidBrush tBrush = new SolidBrush(Color.FromArgb(alpha, Colour));
                G.DrawString(Text, Font, tBrush, segmentBounds, textFormat);
                tBrush.Dispose();

                textFormat.Dispose();
            }
        }
        #endregion

        #region Fields & Private Properties
        /// <summary>
        /// Width of the scroll strip along the panel's right edge, below the title.
        /// </summary>
        private const int ScrollBarWidth = 8;

        /// <summary>
        /// Shared by every panel for measuring and drawing the nickname title.
        /// </summary>
        private static Font titleFont = GH_FontServer.NewFont(FontFamily.GenericSerif, 10.0f, FontStyle.Bold | FontStyle.Italic);

        /// <summary>
        /// Fades the zoomed-in buttons and margin lines in and out. Its Phase gates both
        /// hit-testing and drawing, and Render calls Evaluate on it every frame.
        /// </summary>
        private GH_FadeAnimation m_zuiAnimator;
        /// <summary>
        /// Element captured on mouse-down. It steers mouse-move and is reset to None on mouse-up.
        /// </summary>
        private ZuiElement m_mouseMode = ZuiElement.None;
        /// <summary>
        /// Layout fills these rectangles in canvas coordinates. RenderScrollBar fills the two grip
        /// rectangles every frame at sufficient zoom.
        /// </summary>
        private Rectangle m_uiPanelBounds;
        private Rectangle m_uiTitleBounds;
        private Rectangle m_uiContentBounds;
        private Rectangle m_uiScrollerBounds;
        private Rectangle m_uiScrollGripBounds;
        /// <summary>
        /// The scroll grip projected into control coordinates, so it can be compared directly with
        /// mouse control locations.
        /// </summary>
        private Rectangle m_uiScrollGripControl;
        private Rectangle m_uiIndexBounds;
        private Rectangle m_uiItemBounds;
        /// <summary>
        /// Raw margins as set by dragging or by file reading. Layout and CreateStack use the
        /// clamped *Actual values instead.
        /// </summary>
        private int m_marginLeft;
        private int m_marginRight;
        private int m_marginTop;
        /// <summary>
        /// Screen-space endpoints of the three margin lines, rewritten by RenderMargins. While
        /// null, IsCloseToSegment reports no hit, so margins cannot be dragged unless they were
        /// drawn.
        /// </summary>
        private Point[] m_marginTopPoints;
        private Point[] m_marginLeftPoints;
        private Point[] m_marginRightPoints;

        /// <summary>
        /// Canvas location where a scroll drag started. NaN means no drag is in progress.
        /// </summary>
        private PointF m_scrollDrag = new PointF(float.NaN, float.NaN);
        /// <summary>
        /// Ensures each margin drag records exactly one undo event, on its first move.
        /// </summary>
        bool m_mouseMoved;
        /// <summary>
        /// The ScrollRatio at drag start. Drag offsets are applied relative to it rather than
        /// accumulated.
        /// </summary>
        double m_scrollInit;

        /// <summary>
        /// Cached item list. Null means it is rebuilt by CreateStack on the next object render;
        /// ExpireLayout sets it to null.
        /// </summary>
        GH_StringList<GH_FormattedListItem> m_stack;

        /// <summary>
        /// Icon bitmaps loaded lazily on first access and shared across all panel instances.
        /// </summary>
        private static Bitmap static_IconAlignLeft_m_icon;
        private static Bitmap static_IconAlignCenter_m_icon;
        private static Bitmap static_IconAlignRight_m_icon;
        private static Bitmap static_IconDecreaseFont_m_icon;
        private static Bitmap static_IconIncreaseFont_m_icon;
        private static Bitmap static_IconPickFont_m_icon;
        private static Bitmap static_IconDrawIndices_m_icon;
        private static Bitmap static_IconDrawPaths_m_icon;
        private static Bitmap static_IconPickColour_m_icon;
        private static Bitmap static_IconWrapItems_m_icon;
        private static Bitmap static_IconMultiline_m_icon;
        private static Bitmap static_IconSpecialCodes_m_icon;
        /// <summary>
        /// Screen rectangles of the buttons, indexed by ZuiElement value. Slots never assigned by
        /// RenderButtons stay empty and are skipped during hit-testing.
        /// </summary>
        private Rectangle[] m_zuiRegions = new Rectangle[12];
        #endregion

        #region Constructor
        /// <summary>
        /// A new panel starts at 160 by 100 canvas units, with the fade threshold taken from the
        /// central zoom setting.
        /// </summary>
        public GH_PanelAttributes(GH_Panel owner) : base(owner)
        {
            // Layout later moves this rectangle to Pivot and may grow its height to fit the title
            // and the minimum size.
            Bounds = new Rectangle(0, 0, 160, 100);
            m_zuiAnimator = new GH_FadeAnimation(CentralSettings.CanvasZuiZoomLevel);
        }
        #endregion

        #region Inherited Properties
        public override string PathName { get { return "Panel"; } }
        /// <summary>
        /// Besides limiting resizing, this minimum sets the least content height below the title in
        /// Layout and the start of the scroll-bar alpha ramp.
        /// </summary>
        protected override Size MinimumSize { get { return new Size(50, 20); } }
        /// <summary>
        /// A 6-unit border on every side acts as the resize grip zone for the inherited resizing
        /// behaviour.
        /// </summary>
        protected override Padding SizingBorders { get { return new Padding(6); } }

        /// <summary>
        /// Both colours switch to their "selected" variants while the panel is selected; every
        /// drawing step uses these.
        /// </summary>
        private Color CurrentBackColour { get { if (Selected) return Owner.Properties.InferredBackColourSelected; else return Owner.Properties.InferredBackColour; } }
        private Color CurrentForeColour { get { if (Selected) return Owner.Properties.InferredForeColourSelected; else return Owner.Properties.InferredForeColour; } }
        
        public Rectangle PanelBounds { get { return m_uiPanelBounds; } }
        public Rectangle TitleBounds { get { return m_uiTitleBounds; } }
        public Rectangle ContentBounds { get { return m_uiContentBounds; } }
        public Rectangle ScrollerBounds { get { return m_uiScrollerBounds; } }
        public Rectangle ScrollGripBounds { get { return m_uiScrollGripBounds; } }
        public Rectangle ScrollGripControlBounds { get { return m_uiScrollGripControl; } }
        public Rectangle IndexBounds { get { return m_uiIndexBounds; } }
        public Rectangle ItemBounds { get { return m_uiItemBounds; } }

        /// <summary>
        /// The panel area below the title, projected to screen and clipped to the canvas client
        /// area. It returns Rectangle.Empty when that area is entirely off-screen.
        /// </summary>
        private Rectangle ZuiButtonBounds(GH_Canvas canvas) {
            RectangleF downstreamBounds = Rectangle.FromLTRB(PanelBounds.Left, TitleBounds.Bottom, PanelBounds.Right, PanelBounds.Bottom);
            Rectangle compatibleBounds = GH_Convert.ToRectangle(canvas.Viewport.ProjectRectangle(downstreamBounds));

            // Intersect yields an empty rectangle when there is no overlap, which the next line
            // turns into Rectangle.Empty.
            Rectangle actualBounds = Rectangle.Intersect(compatibleBounds, canvas.ClientRectangle);
            if (actualBounds.IsEmpty) return Rectangle.Empty;

            return actualBounds;
        }

        /// <summary>
        /// Raw stored values; reading them does not apply the caps that the *Actual properties
        /// apply.
        /// </summary>
        public int MarginTop 
        {
            get { return m_marginTop; }
            set { m_marginTop = value; }
        }
        public int MarginLeft
        {
            get { return m_marginLeft; }
            set { m_marginLeft = value; }
        }
        public int MarginRight
        {
            get { return m_marginRight; }
            set { m_marginRight = value; }
        }

        /// <summary>
        /// A zero or negative margin counts as 0. Otherwise the margin is capped at 90% of the full
        /// panel height, title included.
        /// </summary>
        public int MarginTopActual { get {
            if (m_marginTop <= 0) return 0;
            // For example, height 100 with a stored margin of 120 gives min(90, 120) = 90.
            int fraction = Convert.ToInt32((double)Bounds.Height * 0.9);
            return Math.Min(fraction, m_marginTop);
        } }
        /// <summary>
        /// Each side margin is capped at 49% of the width, so left and right together never exceed
        /// 98% and some content width always remains.
        /// </summary>
        public int MarginLeftActual { get
        {
            if (m_marginLeft <= 0) return 0;
            // For example, width 160 gives Convert.ToInt32(78.4) = 78, so a stored 100 becomes 78.
            int fraction = Convert.ToInt32((double)Bounds.Width * 0.49);
            return Math.Min(fraction, m_marginLeft);
        } }
        public int MarginRightActual { get
        {
            if (m_marginRight <= 0) return 0;
            int fraction = Convert.ToInt32((double)Bounds.Width * 0.49);
            return Math.Min(fraction, m_marginRight);
        } }
        #endregion

        #region Layout & Geometry
        /// <summary>
        /// Besides the inherited layout expiry, this drops the item cache so the next render
        /// rebuilds items with the new font, alignment, margins or data. Every property change in
        /// this class calls it.
        /// </summary>
        public override void ExpireLayout()
        {
            base.ExpireLayout();

            m_stack = null;
        }

        /// <summary>
        /// Computes every layout rectangle from Bounds. CreateStack and the rendering methods read
        /// these, and the index width it computes is passed into each entry item.
        /// </summary>
        protected override void Layout()
        {
            // Snaps the bounds to Pivot while keeping the size.
            Bounds = new RectangleF(Pivot, Bounds.Size);

            m_uiPanelBounds = GH_Convert.ToRectangle(Bounds);

            // A panel without a nickname gets a zero-height title, so content starts at the top
            // edge and no title is drawn.
            if (String.IsNullOrEmpty(Owner.NickName))
                m_uiTitleBounds = new Rectangle(PanelBounds.X, PanelBounds.Y, PanelBounds.Width, 0);
            else
            {
                Size textBounds = GH_FontServer.MeasureString(Owner.NickName, titleFont);
                m_uiTitleBounds = new Rectangle(PanelBounds.X, PanelBounds.Y, PanelBounds.Width, textBounds.Height + 3);
            }

            // Guarantees the minimum content height below the title. For example, a 17-pixel title
            // needs a panel at least 37 tall.
            if (PanelBounds.Height < TitleBounds.Height + MinimumSize.Height)
                m_uiPanelBounds.Height = TitleBounds.Height + MinimumSize.Height;

            // Writes the possibly enlarged height back, so Bounds and PanelBounds agree.
            Bounds = PanelBounds;

            // The scroller is the rightmost 8 pixels, from the title bottom to the panel bottom.
            m_uiScrollerBounds = Rectangle.FromLTRB(
                PanelBounds.Right - ScrollBarWidth, TitleBounds.Bottom,
                PanelBounds.Right, PanelBounds.Bottom);
            // Content starts as everything below the title; the margins are then taken off its
            // top, left and right edges.
            m_uiContentBounds = Rectangle.FromLTRB(
                PanelBounds.Left, TitleBounds.Bottom,
                PanelBounds.Right, PanelBounds.Bottom);

            // Uses the clamped margins, so even a huge stored margin leaves room for content.
            var marginTop = MarginTopActual;
            var marginLeft = MarginLeftActual;
            var marginRight = MarginRightActual;

            // For example, panel (0,0,160,100) with no title and margins 10, 20 and 5 gives
            // content (20,10,135,90).
            m_uiContentBounds.Height -= marginTop;
            m_uiContentBounds.Y += marginTop;

            m_uiContentBounds.Width -= marginLeft;
            m_uiContentBounds.X += marginLeft;

            m_uiContentBounds.Width -= marginRight;

            // The index column sits at the content's left edge with the measured width, and spans
            // the content height.
            m_uiIndexBounds = new Rectangle(ContentBounds.X, ContentBounds.Y, IndexColumnWidth, ContentBounds.Height);
            // Items run from 2 pixels past the index column to 2 pixels before the scroller.
            m_uiItemBounds = Rectangle.FromLTRB(
                IndexBounds.Right + 2, IndexBounds.Top,
                ScrollerBounds.Left - 2, ContentBounds.Bottom);
        }
        /// <summary>
        /// Width of the index column. It is 0 when indices are off, and 0 for sourceless multiline
        /// text or for sourced panels with no data, since those draw no numbered entries.
        /// </summary>
        private int IndexColumnWidth
        {
            get
            {
                if (!Owner.Properties.DrawIndices)
                    return 0;

                // Sourceless multiline panels show free text with no entries to number.
                if (Owner.SourceCount == 0 && Owner.Properties.Multiline)
                    return 0;

                // A sourced panel without data shows only the placeholder message.
                if (Owner.SourceCount > 0 && Owner.VolatileData.IsEmpty)
                    return 0;

                // The width is sized for the digit count of the largest branch count, starting
                // from one digit. For example, a branch of 120 entries measures "888" and adds 5
                // pixels.
                int maxIndex = 1;
                for (int i = 0; i < Owner.VolatileData.PathCount; i++)
                    maxIndex = Math.Max(maxIndex, Owner.VolatileData.Branch(i).Count);
                // '8' serves as the sample digit for measuring the column width.
                string indexText = new string('8', maxIndex.ToString().Length);

                return GH_FontServer.MeasureString(indexText, Owner.Properties.Font).Width + 5;
            }
        }
        #endregion

        #region Input Event Handling
        /// <summary>
        /// Maps a control-space point to an element. Buttons and margin lines count only while the
        /// fade animator is fully Shown, and buttons win over margin lines, checked top, then left,
        /// then right. The scroll grip is checked in any phase.
        /// </summary>
        private ZuiElement RelevantElement(Point point)
        {
            // During fade-in or fade-out the controls are ignored, so a half-visible button cannot
            // be clicked.
            if (m_zuiAnimator.Phase == GH_FadePhase.Shown)
            {
                for (ZuiElement e = ZuiElement.MinButtonIndex; e <= ZuiElement.MaxButtonIndex; e++)
                {
                    // Unassigned slots (Wrap, SpecialCodes, Multiline) are empty and therefore
                    // skipped.
                    if (ZuiRegions[(int)e].IsEmpty) continue;
                    if (ZuiRegions[(int)e].Contains(point))
                        return e;
                }

                // Margin lines are hit within 10 screen pixels, so a button overlapping a line
                // still takes precedence, because buttons are tested first.
                if (IsCloseToSegment(point, m_marginTopPoints))
                    return ZuiElement.MarginTop;
                if (IsCloseToSegment(point, m_marginLeftPoints))
                    return ZuiElement.MarginLeft;
                if (IsCloseToSegment(point, m_marginRightPoints))
                    return ZuiElement.MarginRight;
            }
            // The grip control rectangle is empty until a scroll bar has been drawn, and is
            // cleared on each scroll-bar pass.
            if (!ScrollGripControlBounds.IsEmpty)
            {
                if (ScrollGripControlBounds.Contains(point))
                    return ZuiElement.Scroll;
            }

            return ZuiElement.None;
        }
        /// <summary>
        /// True when the point lies within 10 pixels of the finite segment given by the first two
        /// points, in screen coordinates.
        /// </summary>
        private bool IsCloseToSegment(Point point, Point[] segment) {
            if (segment == null) return false;

            Point3d pt = new Point3d(point.X, point.Y, 0.0);
            Line ln = new Line(segment[0].X, segment[0].Y, 0.0, segment[1].X, segment[1].Y, 0.0);
            // Passing true limits the distance to the segment itself, so points beyond an end
            // measure to that endpoint rather than to the infinite line.
            double t = ln.DistanceTo(pt, true);

            return t < 10.0;
        }

        /// <summary>
        /// Left clicks are routed by the element under the pointer. Drags capture the mouse,
        /// buttons act immediately and return Handled, and anything else falls through to the base
        /// behaviour.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Resets the drag state first, so a stale mode from an interrupted drag never affects
            // this press.
            m_mouseMode = ZuiElement.None;
            m_mouseMoved = false;
            // Only the left button drives the controls; other buttons keep their inherited
            // handling.
            if (e.Button != MouseButtons.Left) return base.RespondToMouseDown(sender, e);

            switch (RelevantElement(e.ControlLocation))
            {
                // Remembers the start location and ratio, then captures so the following moves and
                // release come back here.
                case ZuiElement.Scroll:
                    m_scrollDrag = e.CanvasLocation;
                    m_scrollInit = Owner.ScrollRatio;
                    m_mouseMode = ZuiElement.Scroll;
                    return GH_ObjectResponse.Capture;

                case ZuiElement.MarginTop:
                    m_mouseMode = ZuiElement.MarginTop;
                    return GH_ObjectResponse.Capture;

                case ZuiElement.MarginLeft:
                    m_mouseMode = ZuiElement.MarginLeft;
                    return GH_ObjectResponse.Capture;

                case ZuiElement.MarginRight:
                    m_mouseMode = ZuiElement.MarginRight;
                    return GH_ObjectResponse.Capture;

                case ZuiElement.AlignLeft:
                    // Undo is recorded only when the alignment actually changes, so clicking the
                    // active alignment adds no history entry.
                    if (Owner.Properties.Alignment != GH_Panel.Alignment.Left)
                    {
                        Owner.RecordUndoEvent("Align Left");
                        Owner.Properties.Alignment = GH_Panel.Alignment.Left;
                        ExpireLayout();
                        sender.Invalidate();
                    }
                    return GH_ObjectResponse.Handled;

                case ZuiElement.AlignCenter:
                    if (Owner.Properties.Alignment != GH_Panel.Alignment.Center)
                    {
                        Owner.RecordUndoEvent("Align Center");
                        Owner.Properties.Alignment = GH_Panel.Alignment.Center;
                        ExpireLayout();
                        sender.Invalidate();
                    }
                    return GH_ObjectResponse.Handled;

                case ZuiElement.AlignRight:
                    if (Owner.Properties.Alignment != GH_Panel.Alignment.Right)
                    {
                        Owner.RecordUndoEvent("Align Right");
                        Owner.Properties.Alignment = GH_Panel.Alignment.Right;
                        ExpireLayout();
                        sender.Invalidate();
                    }
                    return GH_ObjectResponse.Handled;

                case ZuiElement.DecreaseFont:
                    // The undo record is taken before the change. When DecreaseFont reports
                    // failure, the record is removed again so the history holds no empty step.
                    Guid fmark = Owner.RecordUndoEvent("Decrease Font");
                    // Layout is expired only when the font changed.
                    if (!Owner.Properties.DecreaseFont())
                        Owner.OnPingDocument().UndoServer.RemoveRecord(fmark);
                    else
                    {
                        ExpireLayout();
                        sender.Invalidate();
                    }
                    return GH_ObjectResponse.Handled;

                case ZuiElement.IncreaseFont:
                    Guid hmark = Owner.RecordUndoEvent("Increase Font");
                    if (!Owner.Properties.IncreaseFont())
                        Owner.OnPingDocument().UndoServer.RemoveRecord(hmark);
                    else
                    {
                        ExpireLayout();
                        sender.Invalidate();
                    }
                    return GH_ObjectResponse.Handled;

                case ZuiElement.PickFont:
                    Owner.PickNewFont();
                    return GH_ObjectResponse.Handled;

                // Toggles always change state, so they always record undo and rebuild.
                case ZuiElement.DrawIndices:
                    Owner.RecordUndoEvent("Draw Panel Indices");
                    Owner.Properties.DrawIndices = !Owner.Properties.DrawIndices;
                    ExpireLayout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;

                case ZuiElement.DrawPaths:
                    Owner.RecordUndoEvent("Draw Panel Paths");
                    Owner.Properties.DrawPaths = !Owner.Properties.DrawPaths;
                    ExpireLayout();
                    sender.Invalidate();
                    return GH_ObjectResponse.Handled;

                case ZuiElement.PickColour:
                    // A popup with a label and a colour picker opens at the click point; picker
                    // changes are sent to MenuColourChanged.
                    ToolStripDropDown popup = new ToolStripDropDown();
                    GH_DocumentObject.Menu_AppendItem(popup, "Panel Background", null, false);
                    // The picker starts from the current panel colour; its Tag later carries the
                    // undo record.
                    GH_ColourPicker picker = GH_DocumentObject.Menu_AppendColourPicker(popup, Owner.Properties.Colour, this.MenuColourChanged);
                    popup.Show(sender, e.ControlLocation);
                    return GH_ObjectResponse.Handled;

            }

            // Elements without a case here (None, Wrap, SpecialCodes, Multiline) get the inherited
            // behaviour, such as selection or resizing.
            return base.RespondToMouseDown(sender, e);
        }
        /// <summary>
        /// With no button pressed, only the cursor changes. With the left button held, the drag
        /// captured on mouse-down is applied; everything else goes to the base.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            switch (e.Button)
            {
                // Hovering over a margin shows a resize cursor matching the drag direction, and
                // hovering over the grip shows the default cursor.
                case MouseButtons.None:

                    switch (RelevantElement(e.ControlLocation))
                    {
                        case ZuiElement.Scroll:
                            sender.Cursor = Cursors.Default;
                            return GH_ObjectResponse.Handled;
                        case ZuiElement.MarginTop:
                            sender.Cursor = Cursors.SizeNS;
                            return GH_ObjectResponse.Handled;
                        case ZuiElement.MarginLeft:
                            sender.Cursor = Cursors.SizeWE;
                            return GH_ObjectResponse.Handled;
                        case ZuiElement.MarginRight:
                            sender.Cursor = Cursors.SizeWE;
                            return GH_ObjectResponse.Handled;
                    }

                    break;

                case MouseButtons.Left:

                    // m_mouseMode is only set by a left-button mouse-down that returned Capture.
                    switch (m_mouseMode)
                    {
                        case ZuiElement.None:
                            break;

                        case ZuiElement.Scroll:
                            // NaN in the start point means no scroll drag was started, so the move
                            // is passed on.
                            if (!float.IsNaN(m_scrollDrag.X))
                            {
                                // The vertical travel divided by the free track length gives the
                                // ratio change. For example, scroller 80, grip 20 and a 30-unit
                                // drag add 30/60 = 0.5 to the starting ratio.
                                float dy = e.CanvasY - m_scrollDrag.Y;
                                float dmax = ScrollerBounds.Height - ScrollGripBounds.Height;
                                float dappr = dy / dmax;
                                // Rebuilt from the start ratio each time, so repeated moves never
                                // compound rounding.
                                Owner.ScrollRatio = m_scrollInit + (double)dappr;
                                ExpireLayout();
                                sender.Refresh();
                                return GH_ObjectResponse.Handled;
                            }

                            break;

                        case ZuiElement.MarginTop:

                            // The undo record is taken on the first movement only; mouse-down
                            // clears the flag. A click with no movement therefore leaves no
                            // history entry, and a long drag leaves one.
                            if (!m_mouseMoved)
                            {
                                Owner.RecordUndoEvent("Top Margin Drag");
                                m_mouseMoved = true;
                            }

                            {
                                // The top margin is the pointer's distance below the title bottom,
                                // floored at 0. The stored value may exceed the displayed margin,
                                // because MarginTopActual caps it.
                                float vert = e.CanvasY - TitleBounds.Bottom;
                                if (vert < 0) vert = 0.0f;
                                m_marginTop = Convert.ToInt32(vert);
                                ExpireLayout();
                                sender.Refresh();
                            }
                            
                            return GH_ObjectResponse.Handled;

                        case ZuiElement.MarginLeft:

                            if (!m_mouseMoved)
                            {
                                Owner.RecordUndoEvent("Left Margin Drag");
                                m_mouseMoved = true;
                            }

                            {
                                // The left margin is measured from the title's left edge, which
                                // equals the panel's left edge.
                                float horiz = e.CanvasX - TitleBounds.Left;
                                if (horiz < 0) horiz = 0.0f;
                                m_marginLeft = Convert.ToInt32(horiz);
                                ExpireLayout();
                                sender.Refresh();
                            }

                            return GH_ObjectResponse.Handled;

                        case ZuiElement.MarginRight:
                            
                            if (!m_mouseMoved)
                            {
                                Owner.RecordUndoEvent("Right Margin Drag");
                                m_mouseMoved = true;
                            }

                            {
                                // The right margin is measured leftwards from the panel's right
                                // edge, so moving the pointer left increases it.
                                float horiz = TitleBounds.Right - e.CanvasX;
                                if (horiz < 0) horiz = 0.0f;
                                m_marginRight = Convert.ToInt32(horiz);
                                ExpireLayout();
                                sender.Refresh();
                            }

                            return GH_ObjectResponse.Handled;
                    }

                    break;
            }

            return base.RespondToMouseMove(sender, e);
        }
        /// <summary>
        /// Ends any captured drag by clearing the mode and the scroll start point and releasing the
        /// capture. Releases that were not captured go to the base.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Clearing here as well as on mouse-down keeps the one-undo-per-drag rule per gesture.
            m_mouseMoved = false;
            switch (m_mouseMode)
            {
                case ZuiElement.None:
                    break;
                case ZuiElement.Scroll:
                    m_mouseMode = ZuiElement.None;
                    m_scrollDrag = new PointF(float.NaN, float.NaN);
                    return GH_ObjectResponse.Release;

                case ZuiElement.MarginTop:
                    m_mouseMode = ZuiElement.None;
                    m_scrollDrag = new PointF(float.NaN, float.NaN);
                    return GH_ObjectResponse.Release;

                case ZuiElement.MarginLeft:
                    m_mouseMode = ZuiElement.None;
                    m_scrollDrag = new PointF(float.NaN, float.NaN);
                    return GH_ObjectResponse.Release;

                case ZuiElement.MarginRight:
                    m_mouseMode = ZuiElement.None;
                    m_scrollDrag = new PointF(float.NaN, float.NaN);
                    return GH_ObjectResponse.Release;
            }

            return base.RespondToMouseUp(sender, e);
        }
        /// <summary>
        /// Opens a text editor on double-click, but only for the left button and only for panels
        /// without sources, whose content is their own user text.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button != MouseButtons.Left) return GH_ObjectResponse.Ignore;
            // Sourced panels show incoming data, which cannot be edited here.
            if (Owner.SourceCount > 0) return GH_ObjectResponse.Ignore;

            // Double-clicks on buttons or margin lines are swallowed so they do not open the
            // editor. The scroll grip and the plain panel area fall through.
            switch (RelevantElement(e.ControlLocation))
            {
                case ZuiElement.None:
                case ZuiElement.Scroll:
                    break;

                default:
                    return GH_ObjectResponse.Handled;
            }

            // Holding Control forces the dialog. Otherwise the in-canvas text box is tried first,
            // and the dialog is used when the box cannot be shown because the panel is too small
            // or off-screen.
            if ((Control.ModifierKeys == Keys.Control) || !ShowCanvasTextBox(sender))
                Owner.ShowEditDialog();

            return GH_ObjectResponse.Handled;
        }
        /// <summary>
        /// Gives buttons and margin lines their own tooltip; every other element, scroll included,
        /// gets the inherited tooltip.
        /// </summary>
        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            // Uses the same hit-test as the mouse handlers, so tooltips appear only while the
            // controls are fully shown.
            switch (RelevantElement(e.Point))
            {
                case ZuiElement.AlignLeft:
                    e.Icon = IconAlignLeft;
                    e.Title = "Left Align";
                    e.Text = "Click to align the content of this panel along the left edge";
                    break;

                case ZuiElement.AlignCenter:
                    e.Icon = IconAlignCenter;
                    e.Title = "Center Align";
                    e.Text = "Click to align the content of this panel along the center line";
                    break;

                case ZuiElement.AlignRight:
                    e.Icon = IconAlignRight;
                    e.Title = "Right Align";
                    e.Text = "Click to align the content of this panel along the right edge";
                    break;

                case ZuiElement.DecreaseFont:
                    e.Icon = IconDecreaseFont;
                    e.Title = "Reduce Font Size";
                    e.Text = "Click to reduce the font size of the panel content";
                    break;

                case ZuiElement.IncreaseFont:
                    e.Icon = IconIncreaseFont;
                    e.Title = "Increase Font Size";
                    e.Text = "Click to increase the font size of the panel content";
                    break;

                case ZuiElement.PickFont:
                    e.Icon = IconPickFont;
                    e.Title = "Pick Font";
                    e.Text = "Click to pick a new font for this panel";
                    break;

                case ZuiElement.DrawIndices:
                    e.Icon = IconDrawIndices;
                    e.Title = "Toggle Indices";
                    e.Text = "Click to toggle whether entry indices are drawn";
                    break;

                case ZuiElement.DrawPaths:
                    e.Icon = IconDrawPaths;
                    e.Title = "Toggle Paths";
                    e.Text = "Click to toggle whether branch paths are drawn";
                    break;

                case ZuiElement.PickColour:
                    e.Icon = IconPickColour;
                    e.Title = "Pick Colour";
                    e.Text = "Click to pick a new background colour for this panel";
                    break;

                case ZuiElement.MarginTop:
                    e.Icon = Res_GUI.Margin_Horizontal_24x24;
                    e.Title = "Top Margin";
                    e.Text = "Drag to adjust the spacing between the top of the panel and the content";
                    break;

                case ZuiElement.MarginLeft:
                    e.Icon = Res_GUI.Margin_Vertical_24x24;
                    e.Title = "Left Margin";
                    e.Text = "Drag to adjust the spacing between the left of the panel and the content";
                    break;

                case ZuiElement.MarginRight:
                    e.Icon = Res_GUI.Margin_Vertical_24x24;
                    e.Title = "Right Margin";
                    e.Text = "Drag to adjust the spacing between the right of the panel and the content";
                    break;

                default:
                    base.SetupTooltip(point, e);
                    break;
            }
        }

        /// <summary>
        /// Applies a colour chosen in the popup picker, ignoring values equal to the current
        /// colour.
        /// </summary>
        private void MenuColourChanged(GH_ColourPicker sender, GH_ColourPickerEventArgs e)
        {
            if (e.Colour == Owner.Properties.Colour) return;
            // The first real change stores its undo record in the picker's Tag. Further changes
            // from the same picker reuse it, so one picking session yields one history entry.
            if (sender.Tag == null) sender.Tag = Owner.RecordUndoEvent("Panel Colour");

            Owner.Properties.Colour = e.Colour;
            // Rather than rebuilding the cache, cached items are recoloured in place when the
            // first item no longer matches the inferred foreground colour.
            if ((m_stack != null) && (m_stack.Count > 0) && (m_stack[0].Colour != Owner.Properties.InferredForeColour))
                foreach (GH_FormattedListItem item in m_stack)
                    item.Colour = Owner.Properties.InferredForeColour;

            // Repaints the whole canvas without expiring the layout, since sizes did not change.
            Instances.InvalidateCanvas();
        }
        #endregion

        #region TextBox Editing
        /// <summary>
        /// Overlays a WinForms TextBox on the visible part of the panel to edit its user text. It
        /// returns false, creating nothing, when that visible part is off-screen or smaller than
        /// 100 by 100 pixels.
        /// </summary>
        private bool ShowCanvasTextBox(GH_Canvas canvas)
        {
            //Locate the area of visibility on screen.
            RectangleF worldBounds = Bounds;
            // Growing the rectangle by 1 includes the right and bottom edge pixels in the
            // visibility test.
            worldBounds.Width++;
            worldBounds.Height++;

            RectangleF visibleBounds = canvas.Viewport.VisibleRegion;
            RectangleF localBounds = RectangleF.Intersect(visibleBounds, worldBounds);
            if (localBounds.IsEmpty) return false;

            //Translate into screen coordinates.
            RectangleF controlBounds = canvas.Viewport.ProjectRectangle(localBounds);
            Rectangle compatibleBounds = GH_Convert.ToRectangle(controlBounds);

            //Intersect with canvas client area.
            compatibleBounds = Rectangle.Intersect(compatibleBounds, canvas.ClientRectangle);

            //Check to ensure our control is not too small.
            if (compatibleBounds.Width < 100) return false;
            // The size check applies to on-screen pixels after clipping, so a zoomed-out or mostly
            // hidden panel falls back to the dialog.
            if (compatibleBounds.Height < 100) return false;

            //We know we have something to present.
            TextBox tb = new TextBox();
            // The box covers exactly the visible part of the panel.
            tb.SetBounds(compatibleBounds.X, compatibleBounds.Y, compatibleBounds.Width, compatibleBounds.Height);
            tb.BorderStyle = BorderStyle.FixedSingle;
            tb.Multiline = true;
            // When AcceptsReturn is left off, the commit shortcut is handled in
            // CanvasTextBoxKeyDown.
            if (HostUtils.RunningOnOSX)
                tb.AcceptsReturn = true; // On Windows we use Ctrl + Enter

            // Get the colours from the panel, so the text box will look the same
            tb.BackColor = Color.FromArgb(255, Owner.Properties.InferredBackColour);
            // WinForms text boxes do not accept transparent colours by default, so the panel
            // colours are forced opaque.
            tb.ForeColor = Color.FromArgb(255, Owner.Properties.InferredForeColour);

            // Default alignment is shown centred in the editor whatever the Multiline flag, while
            // the panel itself may draw it left-aligned.
            switch (Owner.Properties.Alignment)
            {
                case GH_Panel.Alignment.Left:
                    tb.TextAlign = HorizontalAlignment.Left;
                    break;
                case GH_Panel.Alignment.Center:
                case GH_Panel.Alignment.Default:
                    tb.TextAlign = HorizontalAlignment.Center;
                    break;
                case GH_Panel.Alignment.Right:
                    tb.TextAlign = HorizontalAlignment.Right;
                    break;
            }
            //Context Make editor look the same as panel
            if (Owner.Properties.Wrap)
            {
                tb.WordWrap = true;
                tb.ScrollBars = ScrollBars.Vertical;
            }
            else
            {
                tb.WordWrap = false;
                tb.ScrollBars = ScrollBars.Both;
            }

            // Get panel's font and scale to the canvas
            var newFontSize = (float)Math.Max(8.0f,
                Owner.Properties.Font.SizeInPoints * canvas.Viewport.Zoom);
            // The font follows the canvas zoom with an 8-point floor. For example, an 8-point font
            // at zoom 0.5 would be 4 points and is raised to 8.
            tb.Font = GH_FontServer.NewFont(Owner.Properties.Font, newFontSize);

            // Selecting everything lets typing replace the old text at once.
            tb.Text = Owner.UserText;
            tb.SelectAll();
            // Both handlers must be detached before the box is removed; otherwise removing it
            // would fire LostFocus and commit.
            tb.KeyDown += this.CanvasTextBoxKeyDown;
            tb.LostFocus += this.CanvasTextBoxLostFocus;
            canvas.Controls.Add(tb);

            // The box must be parented to the canvas before it can take focus.
            tb.Focus(); //Focus *after* adding to parent.

            return true;
        }
        /// <summary>
        /// Escape or Cancel discards the edit. Return with exactly Control or exactly Shift commits
        /// by moving focus away, which triggers CanvasTextBoxLostFocus.
        /// </summary>
        private void CanvasTextBoxKeyDown(Object sender, KeyEventArgs e)
        {
            // The LostFocus handler is detached before removal, so cancelling never reaches the
            // save path in CanvasTextBoxLostFocus.
            if ((e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.Cancel))
            {
                TextBox tb = sender as TextBox;
                if (tb == null)
                {
                    Tracing.Assert(new Guid("{18D53918-57EF-495c-B129-6E9CC05FC69B}"), "Control is of unknown type: " + sender.GetType().FullName);
                    return;
                }

                //Terminate edit.
                tb.KeyDown -= this.CanvasTextBoxKeyDown;
                // Removing the box from its parent ends the edit with the old user text intact.
                tb.LostFocus -= this.CanvasTextBoxLostFocus;
                tb.Parent.Controls.Remove(tb);
            }

            // Plain Return falls through to the TextBox. On macOS, where AcceptsReturn is set, it
            // inserts a new line.
            if (e.KeyCode == Keys.Return)
            {
                // The equality test means Control+Shift+Return does not commit.
                if ((Control.ModifierKeys == Keys.Control) || (Control.ModifierKeys == Keys.Shift))
                {
                    // Pass focus to our textbox's parent canvas, implicitly 
                    // terminating the TB, and causing an immediate save.
                    
                    Control textbox = sender as Control;
                    // Handled stops the Return from also inserting a line break into the box.
                    if (textbox != null)
                    {
                        // Selecting the parent canvas takes focus from the box, which raises
                        // LostFocus and commits.
                        textbox.Parent.Select();
                        e.Handled = true;
                    }

                }
            }
        }
        /// <summary>
        /// Commits the edit: captures the text, removes the box, and writes the text only if it
        /// differs from the current user text.
        /// </summary>
        private void CanvasTextBoxLostFocus(Object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                Tracing.Assert(new Guid("{18D53918-57EF-495c-B129-6E9CC05FC69B}"), "Control is of unknown type: " + sender.GetType().FullName);
                return;
            }

            // Read before removal, while the box is still intact.
            string txt = tb.Text;

            //Terminate edit.
            tb.KeyDown -= this.CanvasTextBoxKeyDown;
            // Detaching first ensures that removing the control, which can itself shift focus,
            // does not run this handler a second time.
            tb.LostFocus -= this.CanvasTextBoxLostFocus;
            tb.Parent.Controls.Remove(tb);

            //Process result.
            if (txt.Equals(Owner.UserText, StringComparison.Ordinal)) return;
            // Undo is recorded before the text is set, and ordinal comparison means a case-only
            // change still counts as an edit.
            Owner.RecordUndoEvent("Edit Panel");
            Owner.TriggerAutoSave();
            Owner.SetUserText(txt);
        }
        #endregion

        #region Rendering Backend
        /// <summary>
        /// Builds the item cache for the content rectangle in one of three forms. Sourceless
        /// multiline panels get one block of user text, panels with no data get a faded message,
        /// and otherwise every branch contributes an optional path header followed by one row per
        /// entry.
        /// </summary>
        private void CreateStack()
        {
            // Items are laid out against ContentBounds from the latest Layout, so margins and
            // title height are already accounted for.
            Rectangle bounds = ContentBounds;
            m_stack = new GH_StringList<GH_FormattedListItem>();
            m_stack.StackAlignment = StringAlignment.Near;

            var marginLeft = MarginLeftActual;
            var marginRight = MarginRightActual;

            StringAlignment entryAlignment = DetermineAlignment();
            Color entryColour = CurrentForeColour;

            // This condition and the next must match GetContentAsString, which exports the same
            // three cases.
            if (Owner.SourceCount == 0 && Owner.Properties.Multiline)
            {
                var item = new PanelFillItem(marginLeft, marginRight);
                item.Text = Owner.UserText;
                item.Font = Owner.Properties.Font;
                item.Alignment = entryAlignment;
                item.Colour = entryColour;
                m_stack.AppendItem(item);
            }
            else if (Owner.VolatileData.IsEmpty)
            {
                // The placeholder uses the same item type as user text, so it is centred by the
                // Default alignment rule.
                var item = new PanelFillItem(marginLeft, marginRight);
                item.Text = "No data was collected…";
                item.Font = Owner.Properties.Font;
                item.Alignment = entryAlignment;
                // Alpha 100 marks the placeholder as not being real data.
                item.Colour = Color.FromArgb(100, entryColour);
                m_stack.AppendItem(item);
            }
            else
            {
                // VolatileData is cast to GH_Structure<GH_String>; any other runtime type raises
                // InvalidCastException here.
                GH_Structure<GH_String> volatileData = (GH_Structure<GH_String>)Owner.VolatileData;
                for (int i = 0; i < volatileData.PathCount; i++)
                {
                    // The path header is added before the null-branch check, so a null branch
                    // still shows its path.
                    if (Owner.Properties.DrawPaths)
                    {
                        var pathItem = new PanelPathItem(marginLeft, marginRight);
                        pathItem.Text = volatileData.Path(i).ToString();
                        pathItem.Font = Owner.Properties.Font;
                        pathItem.Alignment = StringAlignment.Far;
                        pathItem.Colour = entryColour;
                        m_stack.AppendItem(pathItem);
                    }

                    // A null branch contributes no entry rows.
                    List<GH_String> alist = volatileData.Branches[i];
                    if (alist == null) continue;

                    for (int j = 0; j < alist.Count; j++)
                    {
                        string textString = String.Empty;
                        Color itemColour = entryColour;
                        // Null items or values become "<null>" and empty strings become "<empty>",
                        // both faded to alpha 100 so they read as placeholders rather than data.
                        if ((alist[j] == null) || (alist[j].Value == null))
                        {
                            textString = "<null>";
                            itemColour = Color.FromArgb(100, itemColour);
                        }
                        else if (alist[j].Value.Length == 0)
                        {
                            textString = "<empty>";
                            itemColour = Color.FromArgb(100, itemColour);
                        }
                        else
                            textString = alist[j].Value;

                        // j restarts at 0 in every branch. IndexBounds.Width is shared so every
                        // row reserves the same index column.
                        var item = new PanelEntryItem(j, IndexBounds.Width, marginLeft, marginRight);
                        item.Text = textString;
                        item.Font = Owner.Properties.Font;
                        item.Alignment = entryAlignment;
                        item.Colour = itemColour;
                        item.Wrap = Owner.Properties.Wrap;
                        m_stack.AppendItem(item);
                    }
                }
            }

            // Caches every item's layout against the content bounds.
            m_stack.BuildCache(bounds);

            // A lone fill item shorter than the content is stretched to fill it, so centred text
            // sits in the middle of the panel. A taller one takes the stack's overall bounds so it
            // can scroll.
            if ((m_stack.Count == 1) && (m_stack[0] is PanelFillItem))
            {
                if (m_stack[0].BoundingBox.Height < bounds.Height)
                    m_stack[0].BoundingBox = new Rectangle(0, 0, bounds.Width, bounds.Height);
                else
                    m_stack[0].BoundingBox = m_stack.BoundingBox;
            }
        }
        /// <summary>
        /// Turns the panel's alignment setting into a string alignment. Explicit settings map
        /// directly, Default depends on the content, and any unlisted value gives Near.
        /// </summary>
        private StringAlignment DetermineAlignment()
        {
            switch (Owner.Properties.Alignment)
            {
                // Default centres sourceless multiline text and the "no data" message; single-line
                // text and data entries are left-aligned.
                case GH_Panel.Alignment.Default:
                    if (Owner.SourceCount == 0)
                    {
                        if (Owner.Properties.Multiline)
                            return StringAlignment.Center;
                        else
                            return StringAlignment.Near;
                    }

                    // Empty data shows only the placeholder, which is centred.
                    if (Owner.VolatileData.IsEmpty)
                        return StringAlignment.Center;

                    return StringAlignment.Near;

                case GH_Panel.Alignment.Left:
                    return StringAlignment.Near;

                case GH_Panel.Alignment.Center:
                    return StringAlignment.Center;

                case GH_Panel.Alignment.Right:
                    return StringAlignment.Far;
            }

            return StringAlignment.Near;
        }
        /// <summary>
        /// Exports the panel content as plain text using the same three cases as CreateStack. Path
        /// lines are indented 12 spaces; each entry ends with a newline, while user text is
        /// appended as is.
        /// </summary>
        public string GetContentAsString(bool includeIndices, bool includePaths)
        {
            var result = new System.Text.StringBuilder();

            // User text and the placeholder are exported without indices or paths, whatever the
            // flags request.
            if (Owner.SourceCount == 0 && Owner.Properties.Multiline)
            {
                result.Append(Owner.UserText);
            }
            else if (Owner.VolatileData.IsEmpty)
            {
                result.Append("No data was collected…");
            }
            else
            {
                GH_Structure<GH_String> volatileData = (GH_Structure<GH_String>)Owner.VolatileData;
                // Starts at −1 so the first increment yields 0.
                int counter = -1;

                for (int i = 0; i < volatileData.PathCount; i++)
                {
                    // Numbering restarts at each branch only when paths are included. Without
                    // paths it runs on across branches; branches of 3 and 2 entries give 0–4.
                    if (includePaths)
                    {
                        // 12 spaces of indentation set path lines apart from entries.
                        result.AppendLine(new String(' ', 12) + volatileData.Path(i).ToString());
                        // Resetting here restarts entry numbering under each path header.
                        counter = -1;
                    }

                    List<GH_String> alist = volatileData.Branches[i];
                    if (alist == null) continue;

                    for (int j = 0; j < alist.Count; j++)
                    {
                        // Numbering counts every entry, including null ones.
                        counter++;
                        if (includeIndices)
                            result.Append(counter.ToString() + ". ");

                        // Both a null item and a null value export as "<null>", while an empty
                        // string exports as an empty line rather than "<empty>".
                        if (alist[j] == null)
                            result.AppendLine("<null>");
                        else if (alist[j].Value == null)
                            result.AppendLine("<null>");
                        else
                            result.AppendLine(alist[j].Value);
                    }
                }
            }

            return result.ToString();
        }
        #endregion

        #region Rendering Frontend
        /// <summary>
        /// Written by RenderButtons and read by RelevantElement, so a button is clickable where it
        /// was last drawn.
        /// </summary>
        private Rectangle[] ZuiRegions { get { return m_zuiRegions; } }

        /// <summary>
        /// Each icon is fetched from the resources once and kept in its static field for later
        /// calls.
        /// </summary>
        private static Bitmap IconAlignLeft { get { if (static_IconAlignLeft_m_icon == null) static_IconAlignLeft_m_icon = Res_GUI.Panel_AlignLeft_24x24; return static_IconAlignLeft_m_icon; } }
        private static Bitmap IconAlignCenter { get { if (static_IconAlignCenter_m_icon == null) static_IconAlignCenter_m_icon = Res_GUI.Panel_AlignCenter_24x24; return static_IconAlignCenter_m_icon; } }
        private static Bitmap IconAlignRight { get { if (static_IconAlignRight_m_icon == null) static_IconAlignRight_m_icon = Res_GUI.Panel_AlignRight_24x24; return static_IconAlignRight_m_icon; } }
        private static Bitmap IconDecreaseFont { get { if (static_IconDecreaseFont_m_icon == null) static_IconDecreaseFont_m_icon = Res_GUI.Panel_DecreaseFont_24x24; return static_IconDecreaseFont_m_icon; } }
        private static Bitmap IconIncreaseFont { get { if (static_IconIncreaseFont_m_icon == null) static_IconIncreaseFont_m_icon = Res_GUI.Panel_IncreaseFont_24x24; return static_IconIncreaseFont_m_icon; } }
        private static Bitmap IconPickFont { get { if (static_IconPickFont_m_icon == null) static_IconPickFont_m_icon = Res_GUI.Panel_PickFont_24x24; return static_IconPickFont_m_icon; } }
        private static Bitmap IconDrawIndices { get { if (static_IconDrawIndices_m_icon == null) static_IconDrawIndices_m_icon = Res_GUI.Panel_DrawIndices_24x24; return static_IconDrawIndices_m_icon; } }
        private static Bitmap IconDrawPaths { get { if (static_IconDrawPaths_m_icon == null) static_IconDrawPaths_m_icon = Res_GUI.Panel_DrawPaths_24x24; return static_IconDrawPaths_m_icon; } }
        private static Bitmap IconPickColour { get { if (static_IconPickColour_m_icon == null) static_IconPickColour_m_icon = Res_GUI.Panel_PickColour_24x24; return static_IconPickColour_m_icon; } }
        private static Bitmap IconWrapItems { get { if (static_IconWrapItems_m_icon == null) static_IconWrapItems_m_icon = Res_GUI.Panel_Wrap_24x24; return static_IconWrapItems_m_icon; } }
        private static Bitmap IconMultiline { get { if (static_IconMultiline_m_icon == null) static_IconMultiline_m_icon = Res_GUI.Panel_MultiLine_24x24; return static_IconMultiline_m_icon; } }
        private static Bitmap IconSpecialCodes { get { if (static_IconSpecialCodes_m_icon == null) static_IconSpecialCodes_m_icon = Res_GUI.Panel_SpecialCodes_24x24; return static_IconSpecialCodes_m_icon; } }

        /// <summary>
        /// The wires channel draws only incoming wires. The objects channel clears old margin
        /// points, culls off-screen panels, builds the cache if needed, advances the fade, and
        /// draws background, title shade, items, scroll bar, outlines, margins and buttons in that
        /// order.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Wires are drawn in their own channel and nothing else is drawn here.
            if (channel == GH_CanvasChannel.Wires) {
                RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
                return;
            }

            // Any channel other than objects and wires draws nothing.
            if (channel != GH_CanvasChannel.Objects) return;

            //Quick clear going on.
            m_marginTopPoints = null;
            // Clearing first means a culled panel, or one whose margins are not drawn this frame,
            // leaves no stale screen points to hit-test.
            m_marginLeftPoints = null;
            m_marginRightPoints = null;

            // Panel Capsule.
            RectangleF visibilityTest = this.Bounds;
            // The 10-unit tolerance lets a panel just outside the view still draw its outline and
            // grips.
            if (!canvas.Viewport.IsVisible(ref visibilityTest, 10)) return;
            // Rebuilds the items lazily after ExpireLayout or on the first draw.
            if (m_stack == null) CreateStack();

            // The threshold is refreshed from the central settings only while some of the area
            // below the title is on screen.
            Rectangle zuiBounds = ZuiButtonBounds(canvas);
            if (!zuiBounds.IsEmpty)
            {
                // Calculate the correct Zoom Level
                float basethreshold = CentralSettings.CanvasZuiZoomLevel;
                float zoomRatio = Math.Max(Math.Min(zuiBounds.Height, zuiBounds.Width), 10);
                // Keeps the fade threshold in step with the current canvas setting.
                m_zuiAnimator.Threshold = basethreshold;
            }

            // Register a valid canvas so the fade animation can trigger repaint events.
            m_zuiAnimator.Evaluate(canvas);

            // The capsule follows PanelBounds, including any height Layout added; it supplies
            // grips, background and outline and is disposed after the outlines.
            Grasshopper.GUI.Canvas.GH_Capsule cap = Grasshopper.GUI.Canvas.GH_Capsule.CreateCapsule(PanelBounds, GH_Palette.Normal, 3, 20);
            cap.AddInputGrip(InputGrip.Y);
            cap.AddOutputGrip(OutputGrip.Y);
            cap.RenderEngine.RenderGrips_Alternative(graphics);
            cap.RenderEngine.RenderBackground_Alternative(graphics, CurrentBackColour, false);

            // The title band gets a faint foreground tint, inset by 1 pixel with its height
            // extended by 1 to meet the separator line.
            if (TitleBounds.Height > 0)
            {
                SolidBrush tBrush = new SolidBrush(Color.FromArgb(50, CurrentForeColour));
                Rectangle shade = TitleBounds;
                shade.Inflate(-1, -1);
                shade.Height++;
                graphics.FillRectangle(tBrush, shade);
                tBrush.Dispose();
            }
            
            // Items and scroll bar are drawn before the outline so the outline sits on top of any
            // clipped text edges.
            RenderItems(canvas, graphics);
            RenderScrollBar(canvas, graphics);
            cap.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, GH_Skin.palette_hidden_standard);
            cap.Dispose();

            // Margins and buttons are drawn last, in screen space, over everything else.
            RenderMargins(canvas, graphics);
            RenderButtons(canvas, graphics);
        }
        /// <summary>
        /// Draws the index separator, the cached items clipped to the panel area below the content
        /// top, then the title text, shadow and separator line. Nothing is drawn below zoom 0.5.
        /// </summary>
        private void RenderItems(GH_Canvas canvas, Graphics graphics)
        {
            // Matches the 0.5 cut-off inside the item classes, which would draw nothing anyway.
            if (canvas.Viewport.Zoom < 0.5f) return;
            canvas.SetSmartTextRenderingHint();

            // The separator line sits at the right edge of the index column.
            if (IndexBounds.Width > 0)
            {
                if (IndexBounds.Width > 0) {
                    Pen iPen = new Pen(Color.FromArgb(30, CurrentForeColour));
                    graphics.DrawLine(iPen, IndexBounds.Right - 1, IndexBounds.Y, IndexBounds.Right - 1, IndexBounds.Bottom);
                }
            }

            // The items get the full panel width because each item applies the margins itself;
            // only the top margin and the title are taken off here.
            var ctrlRect = Rectangle.FromLTRB(PanelBounds.Left, ContentBounds.Top, PanelBounds.Right, PanelBounds.Bottom);

            var clipRect = ctrlRect;
            // The 1-pixel inset keeps item fills and text inside the capsule outline.
            clipRect.Inflate(-1, -1);
            graphics.SetClip(clipRect);

            // ScrollRatio sets which part of a stack taller than the rectangle is shown.
            m_stack.RenderItems(graphics, ctrlRect, Owner.ScrollRatio);

            // The clip is reset before the title is drawn, because the title lies outside the clip
            // rectangle.
            graphics.ResetClip();

            // The title text is drawn after the items so nothing covers it, followed by a 10-pixel
            // shadow and the separator line at the title bottom.
            if (TitleBounds.Height > 0)
            {
                SolidBrush tBrush = new SolidBrush(CurrentForeColour);
                graphics.DrawString(Owner.NickName, titleFont, tBrush, TitleBounds, GH_TextRenderingConstants.CenterCenter);
                tBrush.Dispose();

                // The shadow falls below the title bottom and shades the top of the content.
                GH_GraphicsUtil.ShadowHorizontal(graphics, TitleBounds.Left, TitleBounds.Right, TitleBounds.Bottom, 10, true, Color.FromArgb(50, CurrentForeColour));

                Pen fPen = new Pen(CurrentForeColour);
                graphics.DrawLine(fPen, Bounds.Left, TitleBounds.Bottom, Bounds.Right, TitleBounds.Bottom);
                fPen.Dispose();
            }
        }
        /// <summary>
        /// Draws the three margin lines as dark red dashed lines with round end grips in screen
        /// pixels, and records their endpoints for hit-testing. It runs only while the fade is not
        /// hidden and the canvas is in Control drawing mode.
        /// </summary>
        private void RenderMargins(GH_Canvas canvas, Graphics graphics)
        {
            // While hidden, the points stay null as cleared in Render, so margin drags are
            // impossible.
            if (m_zuiAnimator.Phase == GH_FadePhase.Hidden) return;
            // Other drawing modes draw no interactive controls.
            if (canvas.DrawingMode != GH_CanvasMode.Control) return;

            #region Backup Matrix
            // The transform is restored after the try block, so an exception while drawing cannot
            // leave the canvas transform reset.
            System.Drawing.Drawing2D.Matrix xfmap = graphics.Transform;
            #endregion

            // Exceptions during drawing are swallowed so a failed overlay does not break rendering
            // of the whole canvas.
            try
            {
                // Content Rectangle Corners
                int pdl = PanelBounds.Left;
                int cdl = ContentBounds.Left;
                int cdr = ContentBounds.Right;
                int pdr = PanelBounds.Right;
                int ptb = TitleBounds.Bottom;
                int cdt = ContentBounds.Top;
                int cdb = ContentBounds.Bottom;

                // Projecting each coordinate to screen pixels lets the lines be drawn 1 pixel wide
                // at every zoom.
                pdl = Convert.ToInt32(canvas.Viewport.ProjectX(pdl));
                cdl = Convert.ToInt32(canvas.Viewport.ProjectX(cdl));
                cdr = Convert.ToInt32(canvas.Viewport.ProjectX(cdr));
                pdr = Convert.ToInt32(canvas.Viewport.ProjectX(pdr));
                ptb = Convert.ToInt32(canvas.Viewport.ProjectY(ptb));
                cdt = Convert.ToInt32(canvas.Viewport.ProjectY(cdt));
                cdb = Convert.ToInt32(canvas.Viewport.ProjectY(cdb));

                // The top line spans the full panel width at the content top; the side lines run
                // from the title bottom to the content bottom.
                m_marginTopPoints =  new Point[] { new Point(pdl, cdt), new Point(pdr, cdt) };
                m_marginLeftPoints = new Point[] { new Point(cdl, ptb), new Point(cdl, cdb) };
                m_marginRightPoints = new Point[] { new Point(cdr, ptb), new Point(cdr, cdb) };

                #region Backup Rendering Constraints
                SmoothingMode sm = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.None;
                // With the transform reset, the projected pixel coordinates are drawn as given.
                graphics.ResetTransform();
                #endregion

                #region Draw Content Boundary
                // The overlay colour takes its alpha from the fade, so it fades in and out with
                // the buttons.
                Color pcol = Color.FromArgb(m_zuiAnimator.FadeAlpha, Color.DarkRed);
                Pen p = new Pen(pcol, 1.0f);
                p.DashPattern = new float[] { 3.0f, 2.0f };

                // The dash pattern alternates 3-pixel dashes with 2-pixel gaps.
                graphics.DrawLine(p, pdl, cdt, pdr, cdt);
                graphics.DrawLine(p, cdl, ptb, cdl, cdb);
                graphics.DrawLine(p, cdr, ptb, cdr, cdb);

                p.Dispose();
                #endregion

                #region Draw Content Boundary Grips
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                // Grips are circles 12 pixels across, centred on each of the six line endpoints.
                int sz = 6;
                int sz2 = 2 * sz;

                SolidBrush b = new SolidBrush(pcol);
                graphics.FillEllipse(b, pdl - sz, cdt - sz, sz2, sz2);
                graphics.FillEllipse(b, pdr - sz, cdt - sz, sz2, sz2);
                graphics.FillEllipse(b, cdl - sz, ptb - sz, sz2, sz2);
                graphics.FillEllipse(b, cdl - sz, cdb - sz, sz2, sz2);
                graphics.FillEllipse(b, cdr - sz, ptb - sz, sz2, sz2);
                graphics.FillEllipse(b, cdr - sz, cdb - sz, sz2, sz2);

                b.Dispose();
                #endregion

                #region Restore Rendering Constraints
                graphics.SmoothingMode = sm;
                #endregion
            }
            catch (Exception)
            {
                //Do nothing.
            }

            #region Restore Matrix
            // Restores the canvas transform saved before drawing.
            graphics.Transform = xfmap;
            #endregion
        }
        /// <summary>
        /// Lays out nine 24-pixel buttons in a 3 by 3 grid with a 26-pixel pitch around the panel
        /// centre in screen space, highlights the current alignment and draws the icons with the
        /// fade factor. Fonts occupy the top row, alignment the middle row, and indices, paths and
        /// colour the bottom row.
        /// </summary>
        private void RenderButtons(GH_Canvas canvas, Graphics graphics)
        {
            // When skipped, the regions keep their last positions, but RelevantElement ignores
            // them unless the fade is Shown.
            if (m_zuiAnimator.Phase == GH_FadePhase.Hidden) return;
            if (canvas.DrawingMode != GH_CanvasMode.Control) return;

            Point pt = new Point();
            // Projects the panel centre to screen coordinates.
            pt.X = Convert.ToInt32(canvas.Viewport.ProjectX((Bounds.Left + Bounds.Right) * 0.5f));
            pt.Y = Convert.ToInt32(canvas.Viewport.ProjectY((Bounds.Top + Bounds.Bottom) * 0.5f));

            // For example, a screen centre (200,150) gives AlignCenter (188,138,24,24), AlignLeft
            // at x 162 and IncreaseFont at (214,112).
            Rectangle centerRect = new Rectangle(pt.X - 12, pt.Y - 12, 24, 24);
            Rectangle caR = centerRect;

            // Regions are stored before any drawing, so they are current even when the fade factor
            // is zero.
            ZuiRegions[(int)ZuiElement.AlignCenter] = centerRect;

            caR = centerRect; caR.Offset(-26, 00); ZuiRegions[(int)ZuiElement.AlignLeft] = caR;
            caR = centerRect; caR.Offset(+26, 00); ZuiRegions[(int)ZuiElement.AlignRight] = caR;

            caR = centerRect; caR.Offset(+00, -26); ZuiRegions[(int)ZuiElement.PickFont] = caR;
            caR = centerRect; caR.Offset(-26, -26); ZuiRegions[(int)ZuiElement.DecreaseFont] = caR;
            caR = centerRect; caR.Offset(+26, -26); ZuiRegions[(int)ZuiElement.IncreaseFont] = caR;

            caR = centerRect; caR.Offset(-26, +26); ZuiRegions[(int)ZuiElement.DrawIndices] = caR;
            caR = centerRect; caR.Offset(+00, +26); ZuiRegions[(int)ZuiElement.DrawPaths] = caR;
            caR = centerRect; caR.Offset(+26, +26); ZuiRegions[(int)ZuiElement.PickColour] = caR;

            // The transform is saved because the drawing below works in raw screen pixels.
            System.Drawing.Drawing2D.Matrix xfmap = graphics.Transform;
            try
            {
                // Draws directly in the projected screen coordinates.
                graphics.ResetTransform();

                Rectangle hiRect = new Rectangle();
                switch (Owner.Properties.Alignment)
                {
                    case GH_Panel.Alignment.Left:
                        hiRect = ZuiRegions[(int)ZuiElement.AlignLeft];
                        break;

                    case GH_Panel.Alignment.Center:
                        hiRect = ZuiRegions[(int)ZuiElement.AlignCenter];
                        break;

                    case GH_Panel.Alignment.Right:
                        hiRect = ZuiRegions[(int)ZuiElement.AlignRight];
                        break;
                }

                // The highlight box extends 1 pixel beyond the button square on each side.
                hiRect.Inflate(1, 1);
                GH_GraphicsUtil.RenderHighlightBox(graphics, hiRect, 2);

                // At a fade factor of zero only the highlight box is drawn.
                double fade = m_zuiAnimator.FadeFactor;
                if (fade > 0)
                {
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconAlignLeft, ZuiRegions[(int)ZuiElement.AlignLeft], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconAlignCenter, ZuiRegions[(int)ZuiElement.AlignCenter], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconAlignRight, ZuiRegions[(int)ZuiElement.AlignRight], fade);

                    GH_GraphicsUtil.RenderFadedImage(graphics, IconDecreaseFont, ZuiRegions[(int)ZuiElement.DecreaseFont], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconPickFont, ZuiRegions[(int)ZuiElement.PickFont], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconIncreaseFont, ZuiRegions[(int)ZuiElement.IncreaseFont], fade);

                    GH_GraphicsUtil.RenderFadedImage(graphics, IconDrawIndices, ZuiRegions[(int)ZuiElement.DrawIndices], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconDrawPaths, ZuiRegions[(int)ZuiElement.DrawPaths], fade);
                    GH_GraphicsUtil.RenderFadedImage(graphics, IconPickColour, ZuiRegions[(int)ZuiElement.PickColour], fade);
                }
            }
            catch (Exception)
            {
                //Do not expose rendering issues!
            }

            graphics.Transform = xfmap;
        }
        /// <summary>
        /// Clears and recomputes the grip rectangles, then lets the item stack draw the bar and
        /// report the grip bounds. Nothing happens below zoom 0.5, before the rectangles are
        /// cleared.
        /// </summary>
        private void RenderScrollBar(GH_Canvas canvas, Graphics graphics)
        {
            // Uses the same zoom cut-off as RenderItems.
            if (canvas.Viewport.Zoom < 0.5) return;

            // Cleared before drawing so that, with no stack, no grip is hit-testable.
            m_uiScrollGripBounds = Rectangle.Empty;
            m_uiScrollGripControl = Rectangle.Empty;

            if (m_stack == null)
            {
                return;
            }

            // The bar alpha ramps from 0 to 100 as the scroller height grows from 20 to 40, so
            // very short panels show a faint or invisible bar.
            int barAlpha = GH_GraphicsUtil.BlendInteger(MinimumSize.Height, MinimumSize.Height + 20, 0, 100, ScrollerBounds.Height);
            Color barColour = Color.FromArgb(barAlpha, CurrentForeColour);

            // The stack writes the grip rectangle, in canvas coordinates, into
            // m_uiScrollGripBounds through the ref argument.
            m_stack.RenderScrollBar(graphics, ScrollerBounds, Owner.ScrollRatio, barColour, ref m_uiScrollGripBounds);
            // Projected to control coordinates so RelevantElement can test it against mouse
            // locations.
            m_uiScrollGripControl = GH_Convert.ToRectangle(canvas.Viewport.ProjectRectangle(m_uiScrollGripBounds));
        }
        #endregion

        #region Serialisation
        /// <summary>
        /// Stores the raw margins, not the clamped ones, before the inherited attribute data.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key names must match those read back in Read.
            writer.SetInt32("MarginTop", MarginTop);
            writer.SetInt32("MarginLeft", MarginLeft);
            writer.SetInt32("MarginRight", MarginRight);

            return base.Write(writer);
        }
        /// <summary>
        /// Resets all three margins to 0 and then reads whichever keys exist, so a file without
        /// them loads with no margins.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetInt32 writes through the ref field only when the key is present, so these
            // defaults cover missing keys.
            MarginTop = 0;
            MarginLeft = 0;
            MarginRight = 0;

            // Reading straight into the fields skips the Layout; the margins take effect at the
            // next layout.
            reader.TryGetInt32("MarginTop", ref m_marginTop);
            reader.TryGetInt32("MarginLeft", ref m_marginLeft);
            reader.TryGetInt32("MarginRight", ref m_marginRight);

            return base.Read(reader);
        }
        #endregion
    }
}
