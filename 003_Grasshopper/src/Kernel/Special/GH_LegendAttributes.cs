/*
 * Draws the legend component on the canvas as a resizable capsule, with its input parameters on
 * the left and a white 2D legend box filling the rest. Layout computes that box from the bounds
 * after the parameters are placed, and Render depends on it for drawing. Render draws the capsule
 * and parameters, then either the single legend or placeholder text when there are zero or
 * several. A double-click inside the box switches between discrete and smooth, keeping the
 * orientation, through GH_Legend.SetType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
  public class GH_LegendAttributes : GH_ResizableAttributes<GH_Legend>
  {
    /// <summary>
    /// Canvas rectangle of the drawn legend, computed in Layout and Empty when too narrow; used for
    /// drawing and for double-click hit testing.
    /// </summary>
    private Rectangle m_legendBox;

    #region Constructor
    public GH_LegendAttributes(GH_Legend component) : base(component)
    {
      // Initial 125 by 100 size; Layout later moves the bounds to Pivot.
      this.Bounds = new Rectangle(0, 0, 125, 100);
    }
    /// <summary>
    /// The input parameters' attributes are appended after the component's own so they take part in
    /// the attribute tree.
    /// </summary>
    public override void AppendToAttributeTree(List<IGH_Attributes> atts)
    {
      base.AppendToAttributeTree(atts);
      foreach (IGH_Param param in Owner.Params)
      {
        param.Attributes.AppendToAttributeTree(atts);
      }
    }
    #endregion

    #region Properties
    protected override Size MinimumSize
    {
      get
      {
        // Widest input parameter plus 60 pixels, with a fixed height of 65; a widest parameter of
        // 30 gives 90 by 65.
        float max_width = 0;
        foreach (IGH_Param param in this.Owner.Params.Input)
          max_width = Math.Max(max_width, param.Attributes.Bounds.Width);

        return new Size(Convert.ToInt32(max_width + 60), 65);
      }
    }
    protected override Padding SizingBorders
    {
      get
      {
        // Left, top, right, bottom: the left edge, where the parameters sit, has no sizing border.
        return new Padding(0, 6, 6, 6);
      }
    }
    #endregion

    #region Methods
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // An Empty box contains no point, so clicks fall through to the base handler.
      if (((RectangleF)m_legendBox).Contains(e.CanvasLocation))
      {
        switch (this.Owner.LegendType)
        {
          case GH_LegendType.DiscreteHorizontal: this.Owner.SetType(GH_LegendType.SmoothHorizontal); break;
          case GH_LegendType.DiscreteVertical: this.Owner.SetType(GH_LegendType.SmoothVertical); break;
          case GH_LegendType.SmoothHorizontal: this.Owner.SetType(GH_LegendType.DiscreteHorizontal); break;
          case GH_LegendType.SmoothVertical: this.Owner.SetType(GH_LegendType.DiscreteVertical); break;
        }

        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }
    protected override void Layout()
    {
      // Pivot is snapped to integer coordinates before the base layout computes bounds from it.
      Pivot = (PointF)GH_Convert.ToPoint(Pivot);

      base.Layout();

      // Parameters are laid out inside the bounds shrunk by 2 pixels on each side; the second call
      // repeats this with the rectangle moved right by the parameter column width plus 4.
      RectangleF rec = Bounds;
      rec.Inflate(-2, -2);
      GH_ComponentAttributes.LayoutInputParams(this.Owner, rec);

      rec.X += (Owner.Params.InputWidth + 4);
      GH_ComponentAttributes.LayoutInputParams(this.Owner, rec);

      Size minSize = MinimumSize;
      // Width and height are clamped up to MinimumSize.
      float margin = Math.Max(Bounds.Width, minSize.Width);
      float height = Math.Max(Bounds.Height, minSize.Height);

      Bounds = new RectangleF(Pivot.X, Pivot.Y, margin, height);

      // Box starts 4 pixels right of the first input's right edge, inset 6 elsewhere: bounds 0 to
      // 125 with parameter right at 40 give x from 44 to 119.
      float xMin = this.Owner.Params.Input[0].Attributes.Bounds.Right + 4;
      float xMax = Bounds.Right - 6;
      float yMin = Bounds.Top + 6;
      float yMax = Bounds.Bottom - 6;

      // A box no more than 1 pixel wide becomes Empty.
      if (xMax <= xMin + 1)
        m_legendBox = Rectangle.Empty;
      else
        m_legendBox = GH_Convert.ToRectangle(RectangleF.FromLTRB(xMin, yMin, xMax, yMax));
    }
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      switch (channel)
      {
        case GH_CanvasChannel.Wires:
          foreach (IGH_Param param in this.Owner.Params.Input)
            param.Attributes.RenderToCanvas(canvas, GH_CanvasChannel.Wires);
          break;
        case GH_CanvasChannel.Objects:
          RectangleF render_bounds = Bounds;
          // Nothing is drawn when the bounds, with a 10-unit margin, are off screen.
          if (!canvas.Viewport.IsVisible(ref render_bounds, 10))
            return;

          // Warning and Error levels change the palette; other levels keep Normal.
          GH_Palette palette = GH_Palette.Normal;
          switch (this.Owner.RuntimeMessageLevel)
          {
            case GH_RuntimeMessageLevel.Warning: palette = GH_Palette.Warning; break;
            case GH_RuntimeMessageLevel.Error: palette = GH_Palette.Error; break;
          }

          GH_Capsule capsule = GH_Capsule.CreateCapsule(this.Bounds, palette);
          capsule.SetJaggedEdges(false, true);
          foreach (IGH_Param param in this.Owner.Params.Input)
            capsule.AddInputGrip(param.Attributes.InputGrip.Y);

          graphics.SmoothingMode = SmoothingMode.HighQuality;
          capsule.Render(graphics, this.Selected, this.Owner.Locked, true);
          GH_PaletteStyle impliedStyle = GH_CapsuleRenderEngine.GetImpliedStyle(palette, Selected, Owner.Locked, Owner.Hidden);
          GH_ComponentAttributes.RenderComponentParameters(canvas, graphics, Owner, impliedStyle);
          // The white fill goes under the content and the black outline is drawn last over it.
          graphics.FillRectangle(Brushes.White, m_legendBox);

          // Only a single legend is drawn; zero or several show grey text whose alpha comes from
          // ZoomFadeLow and is skipped at zero alpha.
          switch (this.Owner.m_legends.Count)
          {
            case 0:
              int alpha = GH_Canvas.ZoomFadeLow;
              if (alpha > 0)
              {
                SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, Color.Gray));
                graphics.DrawString("No Legend", GH_FontServer.StandardItalic, brush, m_legendBox, GH_TextRenderingConstants.CenterCenter);
                brush.Dispose();
              }
              break;
            case 1:

              SmoothingMode mode = graphics.SmoothingMode;

              // At zoom 1 antialiasing is off and text is crisp; otherwise both are smoothed, and
              // the smoothing mode is restored afterwards.
              switch (canvas.Viewport.Zoom == 1)
              {
                case true:
                  graphics.SmoothingMode = SmoothingMode.None;
                  graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
                  break;
                default:
                  graphics.SmoothingMode = SmoothingMode.HighQuality;
                  graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
                  break;
              }

              // Bounds2D is reassigned on every draw so a resize shows on the next frame.
              Owner.m_legends[0].Bounds2D = m_legendBox;
              Owner.m_legends[0].Render(graphics);

              graphics.SmoothingMode = mode;
              break;
            default:
              int fade = GH_Canvas.ZoomFadeLow;
              if (fade > 0)
              {
                SolidBrush brush = new SolidBrush(Color.FromArgb(fade, Color.Gray));
                graphics.DrawString("Multiple Legends", GH_FontServer.StandardItalic, brush, m_legendBox, GH_TextRenderingConstants.CenterCenter);
                brush.Dispose();
              }
              break;
          }

          graphics.DrawRectangle(Pens.Black, m_legendBox);
          break;
      }
    }
    #endregion
  }
}
