/*
 * Draws and hit-tests small 16×16 tag icons placed beside a canvas object. GH_StateTagList lays
 * tags out in a row next to a box, renders them, reports their union bounds and fills tooltips by
 * testing canvas points against each tag's Stage rectangle. GH_StateTag holds the Stage and the
 * state text, and offers helpers that paint a rounded blank badge and a black gradient glyph, both
 * faded by the canvas zoom alpha. The graft and invert tags combine these helpers with fixed point
 * lists. A Stage is empty until Layout or a caller sets it, so layout has to happen before
 * rendering or hit-testing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Represents a collection of foreground textures for an IGH_DocumentObject on the canvas.
    /// </summary>
    public class GH_StateTagList : List<IGH_StateTag>, IGH_TooltipAwareObject
    {
        public GH_StateTagList()
        {
        }

        /// <summary>
        /// Union of all foreground textures.
        /// </summary>
        public Rectangle BoundingBox
        {
            get
            {
                // An empty list yields Rectangle.Empty. Otherwise the union starts from the first
                // tag, because a union with the empty rectangle would stretch the box out to the
                // origin.
                Rectangle rec = Rectangle.Empty;
                if (Count > 0)
                {
                    rec = this[0].Stage;
                    for (int i = 1; i < Count; i++)
                        rec = Rectangle.Union(rec, this[i].Stage);
                }
                return rec;
            }
        }

        /// <summary>
        /// Places the tags as 16-pixel squares, centred vertically on box, at a 20-pixel pitch (a
        /// 4-pixel gap). Left grows leftward from box.X-16 and Right grows rightward from
        /// box.Right. Example: box (100,50,40,30) with Left gives stages at x=84, 64 and 44, with
        /// y=50+15-8=57. Any other direction leaves the stages as they are.
        /// </summary>
        public void Layout(Rectangle box, GH_StateTagLayoutDirection direction)
        {
            switch (direction)
            {
                case GH_StateTagLayoutDirection.Left:
                    int x = box.X - 16;
                    int y = box.Y + box.Height / 2 - 8;
                    for (int i = 0; i < Count; i++)
                    {
                        this[i].Stage = new Rectangle(x, y, 16, 16);
                        x -= 20;
                    }
                    break;

                case GH_StateTagLayoutDirection.Right:
                    int X = box.Right;
                    int Y = box.Y + box.Height / 2 - 8;
                    for (int i = 0; i < Count; i++)
                    {
                        this[i].Stage = new Rectangle(X, Y, 16, 16);
                        X += 20;
                    }
                    break;
            }
        }
        public void RenderStateTags(Graphics G)
        {
            // At a zoom fade of zero the tags would be invisible, so the loop is skipped.
            if (GH_Canvas.ZoomFadeLow == 0) return;

            for (int i = 0; i < Count; i++)
                this[i].Render(G);
        }

        public bool IsTtipPoint(PointF canvas_coordinate)
        {
            // The point is converted to integers to match the integer Stage. Contains includes the
            // left and top edges but not the right and bottom edges.
            Point pt = GH_Convert.ToPoint(canvas_coordinate);
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Stage.Contains(pt)) return true;
            }

            return false;
        }

        #region IGH_TooltipAwareObject Members

        bool IGH_TooltipAwareObject.IsTooltipRegion(PointF canvas_coordinate)
        {
            return IsTtipPoint(canvas_coordinate);
        }

        /// <summary>
        /// Tooltips are offered only when at least one tag exists; whether a point hits a tag is
        /// decided by IsTooltipRegion.
        /// </summary>
        public bool TooltipEnabled
        {
            get { return Count > 0; }
        }

        /// <summary>
        /// Each tag whose Stage contains the point overwrites the event fields, so with overlapping
        /// stages the last one in list order wins. A point over no tag leaves e unchanged.
        /// </summary>
        public void TooltipSetup(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            Point pt = GH_Convert.ToPoint(canvasPoint);
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Stage.Contains(pt)) continue;

                e.Title = this[i].Name;
                e.Text = this[i].Description;
                e.Description = this[i].StateDescription;
                e.Icon = this[i].Icon;
            }
        }
        /// <summary>
        /// Forwards to TooltipSetup, so both names fill the event the same way.
        /// </summary>
        public void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            TooltipSetup(canvasPoint, e);
        }

        #endregion
    }

    /// <summary>
    /// Base tag that stores Stage and StateDescription. The default Render stretches Icon into
    /// Stage; subclasses override Render to paint vector glyphs with the protected helpers.
    /// </summary>
    public abstract class GH_StateTag : IGH_StateTag
    {
        private Rectangle m_stage;
        private string m_state;

        protected GH_StateTag()
        {
        }

        public abstract string Description { get; }
        public abstract string Name { get; }
        public abstract Bitmap Icon { get; }

        public virtual Rectangle Stage
        {
            get { return m_stage; }
            set { m_stage = value; }
        }
        public string StateDescription
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public virtual void Render(Graphics graphics)
        {
            graphics.DrawImage(Icon, Stage);
        }
        /// <summary>
        /// Draws the badge with no inner content, the same as passing a null callback.
        /// </summary>
        protected void RenderTagBlankIcon(Graphics graphics)
        {
            RenderTagBlankIcon(graphics, null);
        }

        /// <summary>
        /// Paints inside the badge after the background fill and before the outlines. alpha is the
        /// zoom fade value, which is also used directly as a colour alpha.
        /// </summary>
        protected delegate void DrawCallback(Graphics graphics, double alpha);
        protected void RenderTagBlankIcon(Graphics graphics, DrawCallback drawCallBack)
        {
            // Below alpha 5 the badge would be barely visible, so nothing is drawn.
            int alpha = GH_Canvas.ZoomFadeLow;
            if (alpha < 5) return;

            // Width and height shrink by one so that the pen strokes on the right and bottom edges
            // stay inside the stage, and the inset leaves a margin. For a 16×16 stage at (0,0),
            // the outer path spans (1,1,13,13) and the inner gloss path spans (2,2,11,11).
            Rectangle border = Stage;
            border.Width--;
            border.Height--;
            border.Inflate(-1, -1);

            GraphicsPath path = GH_CapsuleRenderEngine.CreateRoundedRectangle(border, 2);

            border.Inflate(-1, -1);
            GraphicsPath path2 = GH_CapsuleRenderEngine.CreateRoundedRectangle(border, 1);

            // Both brushes span the inner rectangle. TileFlipXY mirrors the gradient past its
            // edges instead of restarting it, so the outer path's extra pixels blend smoothly.
            LinearGradientBrush grad_back = new LinearGradientBrush(border, Color.FromArgb(alpha, 240, 240, 240), Color.FromArgb(alpha, 185, 185, 185), LinearGradientMode.Vertical);
            LinearGradientBrush grad_glossy = new LinearGradientBrush(border, Color.FromArgb(0, Color.White), Color.FromArgb(Convert.ToInt32(alpha * 0.8), Color.White), LinearGradientMode.Vertical);

            grad_back.WrapMode = WrapMode.TileFlipXY;
            grad_glossy.WrapMode = WrapMode.TileFlipXY;
            Pen p = new Pen(Color.FromArgb(alpha, 50, 50, 50));
            Pen p2 = new Pen(grad_glossy);

            // The drawing order keeps the content under the border: background first, then the
            // callback's content, then the dark outer outline, then the glossy inner outline on
            // top.
            graphics.FillPath(grad_back, path);
            if (drawCallBack != null) drawCallBack(graphics, alpha);
            graphics.DrawPath(p, path);
            graphics.DrawPath(p2, path2);

            // The pens, brushes and paths hold GDI+ resources and are released after each draw.
            p.Dispose();
            p2.Dispose();
            grad_back.Dispose();
            grad_glossy.Dispose();
            path.Dispose();
            path2.Dispose();
        }
        protected void RenderTagPolygonIcon(Graphics graphics, PointF[] polygon)
        {
            int alpha = GH_Canvas.ZoomFadeLow;
            // The glyph fades from 20% to 80% of the zoom alpha, top to bottom. For example, alpha
            // 255 gives a1=51 and a2=204. The cut-off tests a2, so drawing starts at alpha 6
            // (6×0.8 rounds to 5).
            int a1 = Convert.ToInt32(alpha * 0.2);
            int a2 = Convert.ToInt32(alpha * 0.8);
            if (a2 < 5) return;

            LinearGradientBrush grad = new LinearGradientBrush(Stage, Color.FromArgb(a1, Color.Black), Color.FromArgb(a2, Color.Black), LinearGradientMode.Vertical);
            grad.WrapMode = WrapMode.TileFlipXY;
            graphics.FillPolygon(grad, polygon);
            grad.Dispose();
        }
        /// <summary>
        /// Uses the same fade and cut-off as RenderTagPolygonIcon but fills any path. The caller
        /// keeps ownership of the path.
        /// </summary>
        protected void RenderFreeformIcon(Graphics graphics, GraphicsPath path)
        {
            int alpha = GH_Canvas.ZoomFadeLow;
            int a1 = Convert.ToInt32(alpha * 0.2);
            int a2 = Convert.ToInt32(alpha * 0.8);
            if (a2 < 5) return;

            LinearGradientBrush grad = new LinearGradientBrush(Stage, Color.FromArgb(a1, Color.Black), Color.FromArgb(a2, Color.Black), LinearGradientMode.Vertical);
            grad.WrapMode = WrapMode.TileFlipXY;
            graphics.FillPath(grad, path);
            grad.Dispose();
        }
    }

    internal class GH_StateTag_Graft : GH_StateTag
    {
        public GH_StateTag_Graft()
        {
        }
        public override string Name
        {
            get { return "Graft"; }
        }
        public override string Description
        {
            get { return "Data inside this parameter is grafted"; }
        }
        public override Bitmap Icon
        {
            get { return Res_ContextMenu.Modifier_Graft_16x16; }
        }
        /// <summary>
        /// Builds an upward arrow whose tip sits 7.5 pixels in and 2.5 down from the stage corner,
        /// with a 10-wide head and a 2-wide shaft reaching 10 below the tip. The badge is drawn
        /// first so the arrow lands on top of it.
        /// </summary>
        public override void Render(Graphics graphics)
        {
            float x = Stage.X + 7.5f;
            float y = Stage.Top + 2.5f;
            PointF[] pts = new PointF[] { new PointF(x, y),
                                          new PointF(x+5, y+5),
                                          new PointF(x+3.5f, y+6.5f),
                                          new PointF(x+1, y+3.5f),
                                          new PointF(x+1, y+10),
                                          new PointF(x-1, y+10),
                                          new PointF(x-1, y+3.5f),
                                          new PointF(x-3.5f, y+6.5f),
                                          new PointF(x-5, y+5)};

            RenderTagBlankIcon(graphics);
            RenderTagPolygonIcon(graphics, pts);
        }
    };
    internal class GH_StateTag_Invert : GH_StateTag
    {
        public GH_StateTag_Invert()
        {
        }

        public override string Name
        {
            get { return "Invert"; }
        }
        public override string Description
        {
            get { return "Values inside this parameter are negated"; }
        }
        public override Bitmap Icon
        {
            get { return Res_ContextMenu.Modifier_Invert_16x16; }
        }
        public override void Render(Graphics graphics)
        {
            // Passes RenderFill as the callback, so the glyph is painted between the badge fill
            // and its outlines.
            RenderTagBlankIcon(graphics, RenderFill);
        }

        private void RenderFill(Graphics graphics, double alpha)
        {
            // The polygon is a band over the upper-left half of the badge, cut by the diagonal
            // from (x+13,y+1) to (x+1,y+13), and is filled with the shared black gradient.
            float x = Stage.X+0.5f;
            float y = Stage.Y+0.5f;
            PointF[] polygon = new PointF[] { new PointF(x + 3, y + 0.5f),
                                              new PointF(x + 11, y + 0.5f),
                                              new PointF(x + 13, y + 1),
                                              new PointF(x + 1, y + 13),
                                              new PointF(x + 0.5f, y + 11),
                                              new PointF(x + 0.5f, y + 3),
                                              new PointF(x+1, y+1)};
            RenderTagPolygonIcon(graphics, polygon);
        }
    };
}
