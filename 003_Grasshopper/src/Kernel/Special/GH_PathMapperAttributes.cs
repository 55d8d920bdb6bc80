/*
 * Draws a path mapper on the canvas as a resizable capsule, with one row per lexer pair showing
 * the source mask, an arrow and the target mask. Layout sets the height from the number of lexer
 * pairs and keeps the width. PrepareForRender builds and caches the capsule from the current
 * bounds and message level. ExpireLayout disposes the cached capsule so that the next render
 * rebuilds it. A left double click inside the bounds opens the owner's lexer editor.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Attributes;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Defines visual appearance on the canvas.
  /// </summary>
  public class GH_PathMapperAttributes : GH_ResizableAttributes<GH_PathMapper>
  {
#region members

    /// <summary>
    /// Built lazily in PrepareForRender. Until ExpireLayout clears it, later changes to the bounds
    /// or the message level do not show.
    /// </summary>
    GH_Capsule m_capsule = null;

#endregion

    /// <summary>
    /// Creates a new instance of GH_PathMapper attributes.
    /// </summary>
    /// <param name="owner">Owning path mapper</param>
    public GH_PathMapperAttributes(GH_PathMapper owner)
      : base(owner)
    {
      // Only the width survives Layout, which recomputes the height from the lexer count.
      Bounds = new Rectangle(0, 0, 125, 40);
    }

    /// <summary>
    /// Respond to mouse double clicks.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Other buttons, and clicks outside the bounds, fall through to the base handling.
      if (e.Button == MouseButtons.Left)
      {
        if (Bounds.Contains(e.CanvasLocation))
        {
          Owner.DisplayLexerEditor();
          return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    /// <summary>
    /// Minimum size of this attributes
    /// </summary>
    protected override Size MinimumSize
    {
      get
      {
        return new Size(100, 40);
      }
    }

    /// <summary>
    /// Borders
    /// </summary>
    protected override Padding SizingBorders
    {
      get
      {
        // Sizing borders sit on the left and right edges only. The height is not set by these
        // borders but by Layout.
        return new Padding(6, 0, 6, 0);
      }
    }

    /// <summary>
    /// Expires the layout and releases the cached capsule.
    /// </summary>
    public override void ExpireLayout()
    {
      base.ExpireLayout();
      if (m_capsule != null) m_capsule.Dispose();
      m_capsule = null;
    }

    /// <summary>
    /// Creates geometry for components.
    /// </summary>
    protected override void Layout()
    {
      // Each row takes 22 px, the same step Render uses between rows. Three lexers give 3*22+18 =
      // 84. Zero lexers give 18, which is raised to the 40 px minimum.
      int height = Owner.Lexers.Count * 22 + 12 + 6; // Height per line in list display + borders.
      if (height < MinimumSize.Height) height = MinimumSize.Height;

      // The pivot becomes the top-left corner, and the current width is rounded to whole pixels.
      Bounds = new RectangleF(Pivot, new SizeF(Convert.ToInt32(Bounds.Width), height));
    }

    /// <summary>
    /// Create static geometry the first time the panel is rendered.
    /// </summary>
    /// <param name="canvas"></param>
    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_capsule == null)
      {
        GH_Palette pal = GH_Palette.Hidden;
        // Levels other than Warning and Error keep the Hidden palette.
        switch (Owner.RuntimeMessageLevel)
        {
          case GH_RuntimeMessageLevel.Warning:
            pal = GH_Palette.Warning;
            break;
          case GH_RuntimeMessageLevel.Error:
            pal = GH_Palette.Error;
            break;
        }

        m_capsule = GH_Capsule.CreateCapsule(Bounds, pal, 5, 20);
        // The grips sit at the grip heights given by the base class, so wires attach where the
        // capsule shows its grips.
        m_capsule.AddInputGrip(InputGrip.Y);
        m_capsule.AddOutputGrip(OutputGrip.Y);
      }
    }

    /// <summary>
    /// Draws the panel. This is quite straightforward.
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="graphics"></param>
    /// <param name="channel"></param>
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        RenderIncomingWires(canvas.Painter, Owner.Sources, Owner.WireDisplay);
      }

      if (channel == GH_CanvasChannel.Objects)
      {
        // CULL
        RectangleF cullBounds = Bounds;
        // Objects outside the visible viewport, tested with a 10 px margin, draw nothing on this
        // channel.
        if (!canvas.Viewport.IsVisible(ref cullBounds, 10)) return;

        // RENDER
        m_capsule.Render(graphics, Selected, Owner.Locked, true);

        // Everything after this is drawn inside a panel inset 6 px from the capsule edges.
        Rectangle mapBounds = GH_Convert.ToRectangle(Bounds);
        mapBounds.Inflate(-6, -6);

        SolidBrush mapBack = new SolidBrush(Color.FromArgb(50, Color.White));
        graphics.FillRectangle(mapBack, mapBounds);
        mapBack.Dispose();

        // With no mappings, a warning icon is drawn at the centre, clipped to the panel.
        if (Owner.Lexers.Count == 0)
        {
          graphics.SetClip(mapBounds);
          int icX = Convert.ToInt32(Bounds.X + Bounds.Width * 0.5);
          int icY = Convert.ToInt32(Bounds.Y + Bounds.Height * 0.5);
          GH_GraphicsUtil.RenderUnscaledIcon(graphics, Grasshopper.Resources.Res_SignalIcons.Warning_24x24, icX, icY);
          graphics.ResetClip();
        }
        else
        {
          // Draw path mappings.
          if (canvas.Viewport.Zoom > 0.5f)
          {
            canvas.SetSmartTextRenderingHint();

            Color finalColor = GH_GraphicsUtil.FadeColour(0.5, 0.8, canvas.Viewport.Zoom, Color.Black);
            SolidBrush textBrush = new SolidBrush(finalColor);
            SolidBrush backBrush = new SolidBrush(Color.FromArgb(finalColor.A, Color.White));
            Pen borderPen = new Pen(finalColor);

            graphics.SetClip(mapBounds);

            Rectangle line = mapBounds;
            line.Inflate(-4, -4);

            int centerX = mapBounds.X + line.Width / 2;
            int listY = line.Y;

            foreach (GH_LexerCombo combo in Owner.Lexers)
            {
              SizeF sSrc = GH_FontServer.MeasureString(combo.Source.Mask, GH_FontServer.ConsoleSmall);
              SizeF sTgt = GH_FontServer.MeasureString(combo.Target.Mask, GH_FontServer.ConsoleSmall);

              int wSrc = Convert.ToInt32(sSrc.Width + 4.0f);
              int wTgt = Convert.ToInt32(sTgt.Width + 4.0f);

              Rectangle rSrc = new Rectangle(line.X, listY, wSrc, 20);
              Rectangle rTgt = new Rectangle(line.Right - wTgt, listY, wTgt, 20);

              // If both boxes plus a 10 px gap do not fit, the source box is cut back. Example:
              // line.X=10, width 100 (Right 110), mapBounds.X=6, wSrc=70, wTgt=60. Then centerX=56
              // and clipBound=min(80,51)=51. The source becomes 10..51 because max(40,51)=51, and
              // the target becomes 61..110.
              if (rSrc.Width + rTgt.Width + 10 > line.Width)
              {
                // Clipping required.
                int clipBound = Math.Min(rSrc.Right, centerX - 5);
                rSrc = Rectangle.FromLTRB(rSrc.X, rSrc.Y, Math.Max(rTgt.Left - 10, clipBound), rSrc.Bottom);
                rTgt = Rectangle.FromLTRB(rSrc.Right + 10, rTgt.Y, rTgt.Right, rTgt.Bottom);
              }

              // The arrow is drawn first so that the box fills cover its ends.
              DrawMappingArrow(graphics, canvas.Viewport.Zoom, rSrc, rTgt);
              graphics.FillRectangle(backBrush, rSrc);
              graphics.FillRectangle(backBrush, rTgt);
              graphics.DrawRectangle(borderPen, rSrc);
              graphics.DrawRectangle(borderPen, rTgt);

              graphics.DrawString(combo.Source.Mask, GH_FontServer.ConsoleSmall, textBrush, rSrc, GH_TextRenderingConstants.CenterCenter);
              graphics.DrawString(combo.Target.Mask, GH_FontServer.ConsoleSmall, textBrush, rTgt, GH_TextRenderingConstants.CenterCenter);

              // This 22 px row step must stay equal to the per-row height in Layout, or the rows
              // overflow the panel.
              listY += 22;
            }

            graphics.ResetClip();

            textBrush.Dispose();
            backBrush.Dispose();
            borderPen.Dispose();
          }
        }

        // Draw panel border
        GH_GraphicsUtil.ShadowRectangle(graphics, mapBounds, 10, 50);
        // The shadow and black border are drawn at every zoom level, whether or not rows are
        // shown.
        graphics.DrawRectangle(Pens.Black, mapBounds);
      }
    }

    private void DrawMappingArrow(Graphics G, float zoom, Rectangle A, Rectangle B)
    {
      // The three pens draw a dark line, a faint line and a white line, one pixel apart, with
      // alphas that vary with zoom so the arrow fades together with the text.
      Pen pn = new Pen(Color.FromArgb(GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 35, zoom), Color.Black));
      Pen pb = new Pen(Color.FromArgb(GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 100, zoom), Color.Black));
      Pen pw = new Pen(Color.FromArgb(GH_GraphicsUtil.BlendInteger(0.5, 0.8, 0, 150, zoom), Color.White));

      int ax = A.Right;
      int bx = B.Left;
      // Both boxes share the row's Y and height, so the midline of the source box also passes
      // through the target box.
      int ay = A.Top + A.Height / 2;

      G.DrawLine(pb, ax, ay - 1, bx, ay - 1);
      G.DrawLine(pn, ax, ay, bx, ay);
      G.DrawLine(pw, ax, ay + 1, bx, ay + 1);

      pn.Dispose();
      pb.Dispose();
      pw.Dispose();

      // Paint Icon
      int icX = (ax + bx) / 2;
      Bitmap icon = Grasshopper.Resources.Res_GUI.Mapping_Operator_14x15;
      G.DrawImage(icon, icX - (icon.Width / 2), ay - (icon.Height / 2), icon.Width, icon.Height);
      icon.Dispose();
    }
  }
}
