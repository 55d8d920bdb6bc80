/*
 * Draws a colour legend from two parallel lists, one of label strings and one of colours, either
 * onto a GDI+ surface through Render or into a Rhino viewport through the IGH_PreviewData members.
 * Both paths first call BalanceLegend, which cuts the longer list down to the length of the
 * shorter one, so that slice i always has both a label and a colour. The 2D path works out its
 * pixel boxes again on every Render call. The 3D path builds edges, one combined mesh, and text
 * objects once in EnsureLayout, and keeps them until ClearCachedGeometry is called. Type decides
 * whether each path draws solid blocks or gradients, and whether they run vertically or
 * horizontally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using System.Drawing.Drawing2D;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Special
{
    /// <summary>
    /// Provides colour-coded legends for geometry
    /// </summary>
    public class GH_LegendData : IGH_PreviewData
    {
        /// <summary>
        /// Slice labels, indexed in step with m_col. Names hands this list out as is, so callers
        /// fill it directly, and its length may differ from m_col until BalanceLegend trims it.
        /// </summary>
        List<string> m_tag = new List<string>();
        /// <summary>
        /// Slice colours, indexed in step with m_tag and exposed directly through Colours.
        /// </summary>
        List<Color> m_col = new List<Color>();
        GH_LegendType m_type;
        /// <summary>
        /// Returned by ClippingBox; ClearCachedGeometry resets it to empty.
        /// </summary>
        BoundingBox m_3dClippingBox = BoundingBox.Empty;

        Rectangle3d m_bounds3d;
        Rectangle m_bounds2d;
        /// <summary>
        /// Outline and divider lines of the cached 3D layout. A null value means there is no valid
        /// cache, and EnsureLayout uses that to decide whether to rebuild.
        /// </summary>
        List<Line> m_3dEdges;
        List<Mesh> m_3dMeshes;
        /// <summary>
        /// Label colours, kept at the same index as the matching Text3d in m_3dTagStrings.
        /// DrawViewportWires reads the two lists as pairs.
        /// </summary>
        List<Color> m_3dTagColours;
        List<Text3d> m_3dTagStrings;

        /// <summary>
        /// Initialize new legend data
        /// </summary>
        public GH_LegendData()
        {
        }

        /// <summary>
        /// Gets the internal stored names of legend slices.
        /// </summary>
        public List<string> Names
        {
            // The live list is returned, not a copy, so edits show up in the next Render call.
            get { return m_tag; }
        }

        /// <summary>
        /// Gets the internal storeage of legend colour slices
        /// </summary>
        public List<Color> Colours
        {
            // Returns the live colour list; once it has been trimmed by BalanceLegend, any extra
            // entries are gone for good.
            get { return m_col; }
        }

        /// <summary>
        /// Gets or sets the type of the legend.
        /// </summary>
        public GH_LegendType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Gets or sets the 3D bounding box for the legend.
        /// </summary>
        public Rectangle3d Bounds3D
        {
            // Read by the Layout methods; changing it does not invalidate the cached 3D geometry,
            // so callers must call ClearCachedGeometry afterwards.
            get { return m_bounds3d; }
            set { m_bounds3d = value; }
        }

        /// <summary>
        /// Gets or sets the 2D bounding box for the legend.
        /// </summary>
        public Rectangle Bounds2D
        {
            // Pixel rectangle used by Render; a fresh layout is worked out from it on every call.
            get { return m_bounds2d; }
            set { m_bounds2d = value; }
        }

        /// <summary>
        /// Truncates whichever list is longer so both have the same count. For example, 5 names and
        /// 3 colours leave 3 names. The lists are changed in place and the removed entries are
        /// lost.
        /// </summary>
        void BalanceLegend()
        {
            if (m_tag.Count == m_col.Count) { return; }

            // The common length, which is the shorter of the two counts.
            int tagcount = Math.Min(m_tag.Count, m_col.Count);

            if (m_tag.Count < m_col.Count)
                m_col.RemoveRange(tagcount, m_col.Count - tagcount);
            else
                m_tag.RemoveRange(tagcount, m_tag.Count - tagcount);
        }
        /// <summary>
        /// Render the legend to a form surface
        /// </summary>
        /// <param name="graphics">Surface renderer.</param>
        public void Render(Graphics graphics)
        {
            // Legends smaller than 8 pixels in either direction are skipped altogether.
            if (Bounds2D.Width < 8) { return; }
            if (Bounds2D.Height < 8) { return; }
            if (Names.Count == 0) { return; }
            if (Colours.Count == 0) { return; }
            // Balancing comes after the empty checks, so at least one slice remains and every
            // drawing method can index m_col by tag index.
            BalanceLegend();

            // A Type value outside these four cases draws nothing.
            switch (Type)
            {
                case GH_LegendType.DiscreteVertical:
                    RenderDiscreteVertical(graphics);
                    break;
                case GH_LegendType.DiscreteHorizontal:
                    RenderDiscreteHorizontal(graphics);
                    break;
                case GH_LegendType.SmoothVertical:
                    RenderSmoothVertical(graphics);
                    break;
                case GH_LegendType.SmoothHorizontal:
                    RenderSmoothHorizontal(graphics);
                    break;
            }
        }

        void RenderSmoothVertical(Graphics graphics)
        {
            // Anti-aliasing is turned off so block edges land on whole pixels; the caller's mode
            // is restored at the end so the shared Graphics state is left as it was found.
            SmoothingMode oldsm = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;

            int nblocks = m_tag.Count;
            List<Rectangle> blocks = VerticalBoxes(Bounds2D);

            RenderAlphaBackground(graphics, Bounds2D);
            // Each colour is pinned to the vertical centre of its block. The first colour fills
            // the top half of block 0 as solid, the last colour fills the bottom half of the last
            // block, and gradients span from one centre to the next.
            if (nblocks > 0)
            {
                // Draw anchor blocks
                RectangleF top = RectangleF.FromLTRB(blocks[0].X, blocks[0].Y, blocks[0].Right, blocks[0].Top + 0.5f * blocks[0].Height);
                RenderGradientBox(graphics, top, m_col[0], m_col[0], true);
            
            }
            if (nblocks > 1)
            {
                RectangleF bottom = RectangleF.FromLTRB(blocks[nblocks - 1].X, blocks[nblocks - 1].Top + 0.5f * blocks[nblocks - 1].Height, blocks[nblocks - 1].Right, blocks[nblocks - 1].Bottom);
                RenderGradientBox(graphics, bottom, m_col[nblocks - 1], m_col[nblocks - 1], true);
            }

            // Intermediate blocks
            for (int i = 0; i <= nblocks - 2; i++)
            {
                // Each gradient runs from the middle of block i to the middle of block i + 1,
                // blending m_col[i] into m_col[i + 1].
                Rectangle b0 = blocks[i];
                Rectangle b1 = blocks[i + 1];
                RectangleF box = RectangleF.FromLTRB(b0.Left, b0.Y + 0.5f * b0.Height, b0.Right, b1.Y + 0.5f * b1.Height);
                RenderGradientBox(graphics, box, m_col[i], m_col[i + 1], true);
            }

            RenderVerticalTags(graphics, blocks);

            // Draw global border
            Rectangle box2d = Bounds2D;
            // The frame goes around the whole legend rather than each block, since the smooth
            // style has no dividers.
            graphics.DrawRectangle(Pens.Black, box2d);

            // A one-pixel white inner line, drawn with the canvas zoom-fade value as its alpha,
            // sits just inside the black frame.
            box2d.Inflate(-1, -1);
            int zf = GH_Canvas.ZoomFadeMedium;
            Pen white = new Pen(Color.FromArgb(zf, Color.White));
            graphics.DrawRectangle(white, box2d);
            white.Dispose();

            graphics.SmoothingMode = oldsm;
        }

        /// <summary>
        /// Draws one solid block per slice, each with its own black border and white inner line.
        /// </summary>
        void RenderDiscreteVertical(Graphics graphics)
        {
            SmoothingMode oldsm = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;

            int nblocks = m_tag.Count;
            List<Rectangle> blocks = VerticalBoxes(Bounds2D);

            int zf = GH_Canvas.ZoomFadeMedium;
            Pen white = new Pen(Color.FromArgb(zf, Color.White));

            RenderAlphaBackground(graphics, Bounds2D);

            // Every block gets its border, so neighbouring blocks share an edge line.
            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                Rectangle currentBox = blocks[i];
                RenderGradientBox(graphics, currentBox, m_col[i], m_col[i], true);
                graphics.DrawRectangle(Pens.Black, currentBox);

                // Shrinking by one pixel on each side puts the white line just inside the black
                // one.
                currentBox.Inflate(-1, -1);
                graphics.DrawRectangle(white, currentBox);
            }

            white.Dispose();

            RenderVerticalTags(graphics, blocks);

            graphics.SmoothingMode = oldsm;
        }

        /// <summary>
        /// The horizontal counterpart of RenderSmoothVertical: colours are pinned to block centres
        /// along X, and block widths come from HorizontalBoxes.
        /// </summary>
        void RenderSmoothHorizontal(Graphics graphics)
        {
            SmoothingMode oldsm = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;

            int nblocks = m_tag.Count;
            List<Rectangle> blocks = HorizontalBoxes(Bounds2D);

            RenderAlphaBackground(graphics, Bounds2D);

            if (nblocks > 0)
            {
                // Solid left half of block 0; the right half of the last block is filled the same
                // way below.
                RectangleF left = RectangleF.FromLTRB(blocks[0].X, blocks[0].Y, blocks[0].Left + 0.5f * blocks[0].Width, blocks[0].Bottom);
                RenderGradientBox(graphics, left, m_col[0], m_col[0], false);
            }
            if (nblocks > 1)
            {
                RectangleF right = RectangleF.FromLTRB(blocks[nblocks - 1].X + 0.5f * blocks[nblocks - 1].Width, blocks[nblocks - 1].Top, blocks[nblocks - 1].Right, blocks[nblocks - 1].Bottom);
                RenderGradientBox(graphics, right, m_col[nblocks - 1], m_col[nblocks - 1], false);
            }

            for (int i = 0; i <= nblocks - 2; i++)
            {
                Rectangle b0 = blocks[i];
                Rectangle b1 = blocks[i + 1];
                // The gradient spans from the horizontal centre of block i to the centre of block
                // i + 1.
                RectangleF box = RectangleF.FromLTRB(b0.X + 0.5f * b0.Width, b0.Y, b1.X + 0.5f * b1.Width, b1.Bottom);
                RenderGradientBox(graphics, box, m_col[i], m_col[i + 1], false);
            }

            RenderHorizontalTags(graphics, blocks);

            //Draw global border
            Rectangle box2d = Bounds2D;
            graphics.DrawRectangle(Pens.Black, box2d);

            box2d.Inflate(-1, -1);
            int zf = GH_Canvas.ZoomFadeMedium;
            Pen white = new Pen(Color.FromArgb(zf, Color.White));
            graphics.DrawRectangle(white, box2d);
            white.Dispose();

            graphics.SmoothingMode = oldsm;
        }

        /// <summary>
        /// Solid blocks laid out side by side, with widths that depend on their labels through
        /// HorizontalBoxes.
        /// </summary>
        void RenderDiscreteHorizontal(Graphics graphics)
        {
            SmoothingMode oldsm = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.None;

            int nblocks = m_tag.Count;
            List<Rectangle> blocks = HorizontalBoxes(Bounds2D);

            int zf = GH_Canvas.ZoomFadeMedium;
            Pen white = new Pen(Color.FromArgb(zf, Color.White));

            RenderAlphaBackground(graphics, Bounds2D);

            for (int i = 0; i <= nblocks - 1; i++)
            {
                Rectangle currentBox = blocks[i];
                RenderGradientBox(graphics, currentBox, m_col[i], m_col[i], false);
                graphics.DrawRectangle(Pens.Black, currentBox);

                currentBox.Inflate(-1, -1);
                graphics.DrawRectangle(white, currentBox);
            }

            white.Dispose();

            RenderHorizontalTags(graphics, blocks);

            graphics.SmoothingMode = oldsm;
        }

        /// <summary>
        /// Fills the area with a checkerboard, but only when at least one colour is not fully
        /// opaque, so that transparency shows through the blocks drawn on top. The loop stops after
        /// the first such colour, so the fill happens no more than once.
        /// </summary>
        void RenderAlphaBackground(Graphics graphics, Rectangle area)
        {
            foreach (Color c in m_col)
            {
                if (c.A < 255)
                {
                    HatchBrush ease = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);

                    System.Drawing.Point origin = graphics.RenderingOrigin;
                    // Moving the rendering origin to the area corner lines the hatch pattern up
                    // with the legend instead of the surface origin; the previous origin is put
                    // back right after.
                    graphics.RenderingOrigin = area.Location;
                    graphics.FillRectangle(ease, area);
                    graphics.RenderingOrigin = origin;
                    ease.Dispose();

                    break;
                }
            }
        }

        /// <summary>
        /// Draws each non-empty label left-aligned and vertically centred in its block, with 5
        /// pixels of padding on each side.
        /// </summary>
        void RenderVerticalTags(Graphics graphics, List<Rectangle> boxes)
        {
            int zf = GH_Canvas.ZoomFadeMedium;
            // Labels are drawn with the zoom-fade value as their alpha, so a value of zero or less
            // would make them invisible and the whole pass is skipped.
            if (zf <= 0) { return; }

            for (int i = 0; i <= boxes.Count - 1; i++)
            {
                if (m_tag[i] == null) { continue; }
                if (m_tag[i].Length == 0) { continue; }

                Rectangle tagbox = boxes[i];
                // Every vertical box spans the full legend width, so one box that is too narrow
                // means all of them are, and the method stops.
                if (tagbox.Width < 12) { return; }
                tagbox.Inflate(-5, 0);

                // The text colour is derived from the block's fill colour by the same helper that
                // the 3D layout uses.
                Color fc = TagForeColour(m_col[i]);
                SolidBrush sb = new SolidBrush(Color.FromArgb(zf, fc));
                graphics.DrawString(this.m_tag[i], GH_FontServer.Standard, sb, tagbox, GH_TextRenderingConstants.NearCenter);
                sb.Dispose();
            }
        }
        /// <summary>
        /// Draws each non-empty label centred in its block, with 3 pixels of padding on each side.
        /// </summary>
        void RenderHorizontalTags(Graphics graphics, List<Rectangle> boxes)
        {
            int zf = GH_Canvas.ZoomFadeMedium;
            if (zf <= 0) { return; }

            for (int i = 0; i <= boxes.Count - 1; i++)
            {
                if (m_tag[i] == null) { continue; }
                if (m_tag[i].Length == 0) { continue; }

                Rectangle tagbox = boxes[i];
                // Horizontal boxes differ in width, so only the box that is too narrow is skipped
                // and the loop goes on.
                if (tagbox.Width < 10) { continue; }

                tagbox.Inflate(-3, 0);
                Color fc = TagForeColour(m_col[i]);
                SolidBrush sb = new SolidBrush(Color.FromArgb(zf, fc));
                graphics.DrawString(this.m_tag[i], GH_FontServer.Standard, sb, tagbox, GH_TextRenderingConstants.CenterCenter);
                sb.Dispose();
            }
        }

        /// <summary>
        /// Divides the area's height into m_tag.Count equal bands that span the full width.
        /// </summary>
        List<Rectangle> VerticalBoxes(Rectangle area)
        {
            int nBoxes = m_tag.Count;
            if (nBoxes == 0) { return new List<Rectangle>(); }
            var boxes = new List<Rectangle>();

            for (int i = 0; i <= nBoxes - 1; i++)
            {
                // The band edges are computed in double and rounded independently, so neighbouring
                // boxes share an edge with no gap. For example, Y = 0, Height = 100 and 3 tags
                // give the edges 0, 33, 67, 100.
                double t0 = area.Y + (double)i / nBoxes * area.Height;
                double t1 = area.Y + (i + 1.0) / nBoxes * area.Height;
                boxes.Add(Rectangle.FromLTRB(area.Left, Convert.ToInt32(t0), area.Right, Convert.ToInt32(t1)));
            }
            return boxes;
        }
        /// <summary>
        /// Gives each label its natural pixel width, with at least 24 pixels and exactly 24 for an
        /// empty or null label, and then spreads the leftover area width evenly over all boxes.
        /// </summary>
        List<Rectangle> HorizontalBoxes(Rectangle area)
        {
            int nBoxes = m_tag.Count;
            if (nBoxes == 0) { return new List<Rectangle>(); }
            var widths = new List<double>();
            int extents = 0;

            for (int i = 0; i <= nBoxes - 1; i++)
            {
                string label = m_tag[i];
                if (string.IsNullOrEmpty(label))
                {
                    widths.Add(24.0);
                    extents += 24;
                }
                else
                {
                    // Measures the label in the same font that the tag drawing methods use.
                    int w = GH_FontServer.StringWidth(label, GH_FontServer.Standard);
                    w = Math.Max(w, 24);
                    widths.Add(w);
                    extents += w;
                }
            }

            // The slack per box, which is negative when the labels need more room than the area
            // has. For example, a width of 200 with widths 30, 24 and 50 gives extents 104 and a
            // slack of 32, so the widths become 62, 56 and 82, adding up to 200.
            double deltaW = (double)(area.Width - extents) / nBoxes;
            for (int i = 0; i <= widths.Count - 1; i++)
            {
                widths[i] += deltaW;
            }

            var boxes = new List<Rectangle>();
            double x0 = area.X;
            double x1 = 0.0;
            for (int i = 0; i <= nBoxes - 1; i++)
            {
                // Positions build up in double and each edge is rounded on its own, so rounding
                // error never accumulates and neighbouring boxes meet exactly.
                x1 = x0 + widths[i];
                boxes.Add(Rectangle.FromLTRB(Convert.ToInt32(x0), area.Top, Convert.ToInt32(x1), area.Bottom));
                x0 = x1;
            }
            return boxes;
        }

        /// <summary>
        /// Fills a box with one colour, or with a linear gradient from col0 to col1 along Y when
        /// vertical is true and along X otherwise.
        /// </summary>
        void RenderGradientBox(Graphics graphics, RectangleF box, Color col0, Color col1, bool vertical)
        {
            // Equal colours take the cheaper solid brush, which the discrete layouts and the solid
            // end caps always rely on.
            if (col0 == col1)
            {
                SolidBrush sb = new SolidBrush(col0);
                graphics.FillRectangle(sb, box);
                sb.Dispose();
            }
            else
            {
                // The brush rectangle matches the fill rectangle, so col0 lands on the top or left
                // edge and col1 on the opposite edge.
                LinearGradientBrush gb = new LinearGradientBrush(box, col0, col1, (Grasshopper.Utility.TernaryIf(vertical, LinearGradientMode.Vertical, LinearGradientMode.Horizontal)));
                // With mirrored tiling, pixels that fall just outside the brush rectangle get a
                // colour close to the nearest edge instead of the far end of a repeated tile.
                gb.WrapMode = WrapMode.TileFlipXY;

                graphics.FillRectangle(gb, box);
                gb.Dispose();
            }
        }

        /// <summary>
        /// The single place where label colours are derived from fill colours, shared by the 2D and
        /// 3D paths so both come out the same.
        /// </summary>
        Color TagForeColour(Color col)
        {
            return GH_GraphicsUtil.ForegroundColour(col, 200);
        }

        /// <summary>Clears all the cached drawing data.</summary>
        public void ClearCachedGeometry()
        {
            // Resetting the cache fields, and m_3dEdges in particular, is what makes the next
            // EnsureLayout rebuild everything.
            m_3dClippingBox = BoundingBox.Empty;
            m_3dEdges = null;
            m_3dTagColours = null;

            // Meshes and Text3d objects are disposable RhinoCommon objects, so they are disposed
            // of one by one before the lists are dropped.
            if (m_3dMeshes != null)
            {
                foreach (Mesh mesh in m_3dMeshes)
                {
                    if (null != mesh)
                        mesh.Dispose();
                }
                m_3dMeshes.Clear();
                m_3dMeshes = null;
            }

            if (m_3dTagStrings != null)
            {
                foreach (Text3d text in m_3dTagStrings)
                {
                    if (null != text)
                        text.Dispose();
                }
                m_3dTagStrings.Clear();
                m_3dTagStrings = null;
            }
        }

        /// <summary>
        /// Builds the cached viewport geometry lazily; it does nothing while m_3dEdges is still
        /// non-null.
        /// </summary>
        void EnsureLayout()
        {
            // Balancing happens on every call, even when the cache is already valid, so the Layout
            // methods can index m_col by tag index.
            BalanceLegend();
            if (m_3dEdges == null)
            {
                // Disposes any geometry that is left over before new lists are allocated.
                this.ClearCachedGeometry();
                m_3dEdges = new List<Line>();
                m_3dMeshes = new List<Mesh>();
                m_3dTagStrings = new List<Text3d>();
                m_3dTagColours = new List<Color>();

                switch (Type)
                {
                    case GH_LegendType.DiscreteVertical:
                        LayoutDiscreteVertical();
                        break;
                    case GH_LegendType.DiscreteHorizontal:
                        LayoutDiscreteHorizontal();
                        break;
                    case GH_LegendType.SmoothVertical:
                        LayoutSmoothVertical();
                        break;
                    case GH_LegendType.SmoothHorizontal:
                        LayoutSmoothHorizontal();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the rectangle outline, one fitted label per non-empty tag, and one solid quad per
        /// slice, all merged into a single mesh.
        /// </summary>
        void LayoutDiscreteVertical()
        {
            Mesh mesh = new Mesh();

            //Lay out global bounds
            Rectangle3d global = this.Bounds3D;
            // The four outline edges join consecutive corners of Bounds3D and close the loop from
            // corner 3 back to corner 0.
            m_3dEdges.Add(new Line(global.Corner(0), global.Corner(1)));
            m_3dEdges.Add(new Line(global.Corner(1), global.Corner(2)));
            m_3dEdges.Add(new Line(global.Corner(2), global.Corner(3)));
            m_3dEdges.Add(new Line(global.Corner(3), global.Corner(0)));

            // A label is only added when FitText returns an object, and its colour is added at the
            // same moment so the two lists keep the same indices.
            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                if (!(string.IsNullOrEmpty(m_tag[i])))
                {
                    Rectangle3d bounds = VerticalBox(global, i, i + 1);
                    Text3d text = FitText(bounds, m_tag[i]);
                    if (null != text)
                    {
                        m_3dTagStrings.Add(text);
                        m_3dTagColours.Add(TagForeColour(m_col[i]));
                    }
                }
            }

            //Create VerticalQuad blocks
            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                // Slice boxes come from VerticalBox, so slice 0 sits at the end of Bounds3D.Y
                // where the parameter is 1.
                Rectangle3d bounds = VerticalBox(global, i, i + 1);
                mesh.Append(VerticalQuad(bounds, m_col[i], m_col[i]));

                if (i > 0) { m_3dEdges.Add(new Line(bounds.Corner(0), bounds.Corner(1))); }
            }

            m_3dMeshes.Add(mesh);
        }
        /// <summary>
        /// Same as LayoutDiscreteVertical, but the slices run along Bounds3D.X through
        /// HorizontalBox and HorizontalQuad.
        /// </summary>
        void LayoutDiscreteHorizontal()
        {
            Mesh mesh = new Mesh();

            //Lay out global bounds
            Rectangle3d global = this.Bounds3D;
            m_3dEdges.Add(new Line(global.Corner(0), global.Corner(1)));
            m_3dEdges.Add(new Line(global.Corner(1), global.Corner(2)));
            m_3dEdges.Add(new Line(global.Corner(2), global.Corner(3)));
            m_3dEdges.Add(new Line(global.Corner(3), global.Corner(0)));

            // Each label is fitted into its own slice rectangle.
            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                if (!(string.IsNullOrEmpty(m_tag[i])))
                {
                    Rectangle3d bounds = HorizontalBox(global, i, i + 1);
                    Text3d text = FitText(bounds, m_tag[i]);
                    if (null != text)
                    {
                        m_3dTagStrings.Add(text);
                        m_3dTagColours.Add(TagForeColour(m_col[i]));
                    }
                }
            }

            //Create quadrangle mesh
            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                Rectangle3d rec = HorizontalBox(global, i, i + 1);
                mesh.Append(HorizontalQuad(rec, m_col[i], m_col[i]));
                if (i > 0) { m_3dEdges.Add(new Line(rec.Corner(1), rec.Corner(2))); }
            }

            m_3dMeshes.Add(mesh);
        }
        /// <summary>
        /// Labels are placed as in the discrete layout, but the colour mesh uses half-slice end
        /// caps and gradient quads from one slice centre to the next, just like the 2D smooth
        /// rendering.
        /// </summary>
        void LayoutSmoothVertical()
        {
            Mesh mesh = new Mesh();

            //Lay out global bounds
            Rectangle3d global = this.Bounds3D;
            m_3dEdges.Add(new Line(global.Corner(0), global.Corner(1)));
            m_3dEdges.Add(new Line(global.Corner(1), global.Corner(2)));
            m_3dEdges.Add(new Line(global.Corner(2), global.Corner(3)));
            m_3dEdges.Add(new Line(global.Corner(3), global.Corner(0)));

            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                if (!(string.IsNullOrEmpty(m_tag[i])))
                {
                    Rectangle3d bounds = VerticalBox(global, i, i + 1);
                    Text3d text = FitText(bounds, m_tag[i]);
                    if (null != text)
                    {
                        m_3dTagStrings.Add(text);
                        m_3dTagColours.Add(TagForeColour(m_col[i]));
                    }
                }
            }

            // The 3D entry points reject empty lists before EnsureLayout runs, so tags is at least
            // 1 here and m_col[0] and m_col[tags - 1] exist.
            int tags = m_tag.Count;

            //Create quadrangle blocks
            mesh.Append(VerticalQuad(VerticalBox(global, 0, 0.5), m_col[0], m_col[0]));
            // The solid cap covering the second half of the last slice, from index tags - 0.5 to
            // tags.
            mesh.Append(VerticalQuad(VerticalBox(global, tags - 0.5, tags), m_col[tags - 1], m_col[tags - 1]));

            // Gradient quad i spans from slice index i + 0.5 to i + 1.5, which is from the centre
            // of slice i to the centre of slice i + 1.
            for (int i = 0; i <= tags - 2; i++)
            {
                Rectangle3d box = VerticalBox(global, i + 0.5, i + 1.5);
                mesh.Append(VerticalQuad(box, m_col[i], m_col[i + 1]));
            }

            m_3dMeshes.Add(mesh);
        }
        /// <summary>
        /// The horizontal counterpart of LayoutSmoothVertical, working along Bounds3D.X.
        /// </summary>
        void LayoutSmoothHorizontal()
        {
            Mesh mesh = new Mesh();

            //Lay out global bounds
            Rectangle3d global = this.Bounds3D;
            m_3dEdges.Add(new Line(global.Corner(0), global.Corner(1)));
            m_3dEdges.Add(new Line(global.Corner(1), global.Corner(2)));
            m_3dEdges.Add(new Line(global.Corner(2), global.Corner(3)));
            m_3dEdges.Add(new Line(global.Corner(3), global.Corner(0)));

            for (int i = 0; i <= m_tag.Count - 1; i++)
            {
                if (!(string.IsNullOrEmpty(m_tag[i])))
                {
                    Rectangle3d bounds = HorizontalBox(global, i, i + 1);
                    Text3d text = FitText(bounds, m_tag[i]);
                    if (null != text)
                    {
                        m_3dTagStrings.Add(text);
                        m_3dTagColours.Add(TagForeColour(m_col[i]));
                    }
                }
            }

            int tags = m_tag.Count;

            //Create quadrangle blocks
            mesh.Append(HorizontalQuad(HorizontalBox(global, 0, 0.5), m_col[0], m_col[0]));
            // The solid cap on the far half of the last slice.
            mesh.Append(HorizontalQuad(HorizontalBox(global, tags - 0.5, tags), m_col[tags - 1], m_col[tags - 1]));

            // Gradients run between slice centres, blending m_col[i] into m_col[i + 1] along X.
            for (int i = 0; i <= tags - 2; i++)
            {
                Rectangle3d rec = HorizontalBox(global, i + 0.5, i + 1.5);
                mesh.Append(HorizontalQuad(rec, m_col[i], m_col[i + 1]));
            }

            m_3dMeshes.Add(mesh);
        }

        /// <summary>
        /// Maps slice indices, counted from the end of Bounds3D.Y where the parameter is 1, to a
        /// sub-rectangle. Fractional indices are allowed. With 4 tags, top = 1 and bottom = 2 give
        /// the normalized parameters 0.75 and 0.5.
        /// </summary>
        Rectangle3d VerticalBox(Rectangle3d bounds, double top, double bottom)
        {
            // Indices are flipped so index 0 ends up at the far end of the Y interval.
            double t0 = m_tag.Count - top;
            double t1 = m_tag.Count - bottom;

            // ParameterAt maps the fraction onto the actual Y interval, so the new Y interval runs
            // backwards compared with Bounds3D.Y. FitText takes absolute values of the size for
            // this reason.
            t0 = bounds.Y.ParameterAt(t0 / m_tag.Count);
            t1 = bounds.Y.ParameterAt(t1 / m_tag.Count);
            return new Rectangle3d(bounds.Plane, bounds.X, new Interval(t0, t1));
        }
        /// <summary>
        /// Maps slice indices, measured from the start of Bounds3D.X, to a sub-rectangle; for
        /// example, with 4 tags, indices 1 to 2 map to fractions 0.25 to 0.5 of the X interval.
        /// </summary>
        Rectangle3d HorizontalBox(Rectangle3d bounds, double left, double right)
        {
            double x0 = left;
            double x1 = right;
            // The fraction of the slice count becomes a parameter on the X interval; fractional
            // indices give the half-slice caps.
            x0 = bounds.X.ParameterAt(x0 / m_tag.Count);
            x1 = bounds.X.ParameterAt(x1 / m_tag.Count);
            return new Rectangle3d(bounds.Plane, new Interval(x0, x1), bounds.Y);

        }

        /// <summary>
        /// A single-face quad with c0 on corners 0 and 1, which share the start of the Y interval,
        /// and c1 on corners 2 and 3, so the false-colour shading blends along Y.
        /// </summary>
        Mesh VerticalQuad(Rectangle3d rec, Color c0, Color c1)
        {
            Mesh mesh = new Mesh();

            //Corners
            mesh.Vertices.Add(rec.Corner(0));
            mesh.Vertices.Add(rec.Corner(1));
            mesh.Vertices.Add(rec.Corner(2));
            mesh.Vertices.Add(rec.Corner(3));

            //Vertex colours
            mesh.VertexColors.Add(c0);
            // Vertex colours are added in the same order as the vertices, one per corner.
            mesh.VertexColors.Add(c0);
            mesh.VertexColors.Add(c1);
            mesh.VertexColors.Add(c1);

            //Topology
            mesh.Faces.AddFace(0, 1, 2, 3);

            //Normals
            mesh.Normals.ComputeNormals();mesh.FaceNormals.ComputeFaceNormals();

            return mesh;
        }

        /// <summary>
        /// A single-face quad with c0 on corners 0 and 3, which share the start of the X interval,
        /// and c1 on corners 1 and 2, so the shading blends along X.
        /// </summary>
        Mesh HorizontalQuad(Rectangle3d rec, Color c0, Color c1)
        {
            Mesh mesh = new Mesh();

            //Corners
            mesh.Vertices.Add(rec.Corner(0));
            mesh.Vertices.Add(rec.Corner(1));
            mesh.Vertices.Add(rec.Corner(2));
            mesh.Vertices.Add(rec.Corner(3));

            //Vertex colours
            mesh.VertexColors.Add(c0);
            // The colour order c0, c1, c1, c0 follows the corner order around the rectangle.
            mesh.VertexColors.Add(c1);
            mesh.VertexColors.Add(c1);
            mesh.VertexColors.Add(c0);

            //Topology
            mesh.Faces.AddFace(0, 1, 2, 3);

            //Normals
            mesh.Normals.ComputeNormals();
            mesh.FaceNormals.ComputeFaceNormals();

            return mesh;
        }

        /// <summary>
        /// Scales text to fit inside target and centres it there.
        /// </summary>
        Text3d FitText(Rectangle3d target, string @string)
        {
            // Moves the plane origin to the centre of the rectangle, which is the point the text
            // is centred on.
            target.RecenterPlane(target.Center);
            // Text is first made at height 1 so its extents can be measured and scaled.
            Text3d text = new Text3d(@string, Plane.WorldXY, 1);

            BoundingBox bbox = text.BoundingBox;
            // The largest uniform scale that fits both directions. For example, a 10 by 2 target
            // with text measuring 5 by 1.2 gives min(2, 1.67) = 1.67.
            double scale = Math.Min(Math.Abs(target.Width) / bbox.Diagonal.X, Math.Abs(target.Height) / bbox.Diagonal.Y);

            // Only 70 percent of the fitting scale is used, leaving a margin around the label.
            text.Height = 0.7 * scale;

            // The text is measured again at its final height so it can be centred.
            bbox = text.BoundingBox;

            // Moving the origin back by half the text extents along the plane axes places the
            // centre of the text on the centre of the rectangle.
            double dX = 0.5 * bbox.Diagonal.X;
            double dY = 0.5 * bbox.Diagonal.Y;
            Plane plane = target.Plane;
            plane.Origin = plane.Origin - dX * plane.XAxis;
            plane.Origin = plane.Origin - dY * plane.YAxis;
            text.TextPlane = plane;

            return text;
        }

        #region IGH_PreviewData Members
        /// <summary>
        /// Gets the preview bounding-box for this object.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                // With nothing to lay out, the stored box comes back unchanged.
                if (Names.Count == 0 || Colours.Count == 0) { return this.m_3dClippingBox; }
                // Reading the clipping box builds the cached layout before any draw call needs it.
                this.EnsureLayout();
                return this.m_3dClippingBox;
            }
        }

        /// <summary>
        /// Extra wires to be drawn in a viewport.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // A degenerate or invalid rectangle, or empty lists, means nothing is drawn and no
            // layout is built.
            if (!Bounds3D.IsValid) { return; }
            if (Bounds3D.X.IsSingleton) { return; }
            if (Bounds3D.Y.IsSingleton) { return; }
            if (Names.Count == 0) { return; }
            if (Colours.Count == 0) { return; }

            this.EnsureLayout();
            args.Pipeline.DrawLines(m_3dEdges, Color.Black, 2);

            // Each entry in m_3dTagStrings has its colour at the same index in m_3dTagColours.
            for (int i = 0; i <= m_3dTagStrings.Count - 1; i++)
            {
                if (null == m_3dTagStrings[i]) { continue; }
                args.Pipeline.Draw3dText(m_3dTagStrings[i], m_3dTagColours[i]);
            }
        }

        /// <summary>
        /// Extra meshes to be drawn in a viewport.
        /// </summary>
        /// <param name="args">Preview arguments.</param>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (!Bounds3D.IsValid) { return; }
            if (Bounds3D.X.IsSingleton) { return; }
            if (Bounds3D.Y.IsSingleton) { return; }
            if (Names.Count == 0) { return; }
            if (Colours.Count == 0) { return; }

            // Coloured meshes are only drawn in display modes that support shading, while the
            // wires and labels still appear in the other modes.
            if (!args.Pipeline.SupportsShading) { return; }

            this.EnsureLayout();
            for (int i = 0; i <= m_3dMeshes.Count - 1; i++)
            {
                if (null == m_3dMeshes[i]) { continue; }
                // DrawMeshFalseColors draws the mesh using the per-vertex colours set by
                // VerticalQuad and HorizontalQuad.
                args.Pipeline.DrawMeshFalseColors(m_3dMeshes[i]);
            }
        }

        #endregion
    }
}
