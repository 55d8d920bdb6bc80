/*
 * Draws and drives the Data Dam component on the canvas: a square control box sits between the
 * input and output parameters, with a clickable button at its centre. Layout sizes the box from
 * the parameter counts and stores the button rectangle. The mouse handlers, the tooltip and the
 * renderer all test against that rectangle. Hovering toggles a highlight flag and repaints the
 * canvas. A left mouse-up inside the button expires the owning GH_DataDamComponent with recompute,
 * but only while it reports TransferPossible, and the icon drawn on the button shows whether such
 * a transfer is pending.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Resources;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Components
{
  public class GH_DataDamAttributes : GH_ComponentAttributes
  {
    #region Members
    /// <summary>
    /// Button rectangle in canvas coordinates, recomputed on every Layout pass; hit tests and
    /// rendering read it, so it is only valid once Layout has run.
    /// </summary>
    private Rectangle m_buttonBounds;
    /// <summary>
    /// True while the mouse hovers the button with no mouse button held; it lets RespondToMouseMove
    /// repaint only when the hover state actually flips.
    /// </summary>
    private bool m_overButton;
    /// <summary>
    /// Icons shared by every instance and loaded lazily on the first render.
    /// </summary>
    private static Bitmap m_buttonIcon;
    private static Bitmap m_alwaysIcon;
    #endregion

    #region Interface
    public GH_DataDamAttributes(GH_DataDamComponent owner)
      : base(owner)
    {
      owner.IconDisplayMode = GH_IconDisplayMode.icon;
    }
    #endregion

    #region Layout
    protected override void Layout()
    {
      // Snaps the pivot to whole units so the integer button rectangle lines up with the box.
      Pivot = GH_Convert.ToPoint(Pivot);
      m_innerBounds = LayoutControlBox();

      LayoutInputParams(Owner, m_innerBounds);
      LayoutOutputParams(Owner, m_innerBounds);

      Bounds = LayoutBounds(Owner, m_innerBounds);
    }
    private RectangleF LayoutControlBox()
    {
      int width = 32;
      int height = 32;

      Point pivot = GH_Convert.ToPoint(Pivot);

      // The box is at least 32 by 32 and grows by 20 units per parameter on the side with more
      // parameters; for example, 3 inputs and 2 outputs give a 32 by 60 box.
      height = Math.Max(height, Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count) * 20);

      Rectangle rec0 = new Rectangle(pivot, new Size(width, height));

      float CX = 0.5f * (rec0.Left + rec0.Right);
      float CY = 0.5f * (rec0.Top + rec0.Bottom);

      // A 26 by 26 button centred on the box; for a pivot at (0,0) and a 32 by 60 box, the centre
      // is (16,30) and the button is (3,17,26,26).
      m_buttonBounds = GH_Convert.ToRectangle(new RectangleF(CX - 13, CY - 13, 26, 26));

      return rec0;
    }
    #endregion

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.None)
      {
        // Only hovering with no mouse button held is tracked; drags fall through to the base
        // handler.
        if (((RectangleF)m_buttonBounds).Contains(e.CanvasLocation))
        {
          // Mouse over button
          if (!m_overButton)
          {
            m_overButton = true;
            sender.Invalidate();
            return GH_ObjectResponse.Handled;
          }
        }
        else if (m_overButton)
        {
          // Mouse no longer over button
          m_overButton = false;
          sender.Invalidate();
          return GH_ObjectResponse.Handled;
        }
      }
      return base.RespondToMouseMove(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (((RectangleF)m_buttonBounds).Contains(e.CanvasLocation))
        {
          // Simulated click
          GH_DataDamComponent PX = Owner as GH_DataDamComponent;
          // The click is consumed even when nothing is pending, so it never reaches the base
          // handler; only a pending transfer triggers a recompute.
          if (PX.TransferPossible)
            PX.ExpireSolution(true);
          return GH_ObjectResponse.Handled;
        }
      }
      return base.RespondToMouseUp(sender, e);
    }
    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      // Over the button, the tooltip says whether a click would transfer anything; elsewhere the
      // standard component tooltip is used.
      if (((RectangleF)m_buttonBounds).Contains(canvasPoint))
      {
        GH_DataDamComponent PX = Owner as GH_DataDamComponent;
        if (PX.TransferPossible)
        {
          e.Icon = Res_ObjectIcons.Obj_DataBufferButton_24x24;
          e.Title = "Data Dam";
          e.Text = "Click here to transfer data from inputs to outputs";
        }
        else
        {
          e.Icon = Res_ObjectIcons.Obj_DataBufferAlways_24x24;
          e.Title = "Data Dam";
          e.Text = "Data is already up to date, you do not need to click here";
        }
      }
      else
        base.SetupTooltip(canvasPoint, e);
    }

    #region Render
    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        // On the wire channel, only the input parameters draw their wires.
        foreach (IGH_Param p in Owner.Params.Input)
        {
          p.Attributes.RenderToCanvas(canvas, GH_CanvasChannel.Wires);
        }
      }
      else if (channel == GH_CanvasChannel.Objects)
      {
        RectangleF rec = Bounds;
        // Skips all drawing when the bounds, padded by 10, fall outside the viewport.
        if (canvas.Viewport.IsVisible(ref rec, 10) == false) { return; }

        RenderComponentCapsule(canvas, graphics, true, false, false, true, true, true);

        if (m_buttonIcon == null) { m_buttonIcon = Res_ObjectIcons.Obj_DataBufferButton_24x24; }
        if (m_alwaysIcon == null) { m_alwaysIcon = Res_ObjectIcons.Obj_DataBuffer_24x24; }

        // The icons fade with zoom; at zero alpha nothing more is drawn.
        int alpha = GH_Canvas.ZoomFadeLow;
        if (alpha <= 0) { return; }

        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        Rectangle rec0 = m_buttonBounds;
        if (((GH_DataDamComponent)Owner).TransferPossible)
        {
          if (m_overButton)
          {
            // m_overButton can lag behind the mouse, so the live cursor position is converted to
            // canvas coordinates and retested before the highlight box is drawn.
            Point pp = canvas.PointToClient(Control.MousePosition);
            pp = GH_Convert.ToPoint(canvas.Viewport.UnprojectPoint(pp));
            if (rec0.Contains(pp))
              GH_GraphicsUtil.RenderHighlightBox(graphics, rec0, 0);
          }
          GH_GraphicsUtil.RenderCenteredIcon(graphics, rec0, m_buttonIcon, alpha / 255.0);
        }
        else
        {
          // In Always mode, or when nothing is pending, the plain buffer icon is drawn instead of
          // the button icon.
          GH_GraphicsUtil.RenderCenteredIcon(graphics, rec0, m_alwaysIcon, alpha / 255.0);
        }
      }
    }
    #endregion
  }
}
