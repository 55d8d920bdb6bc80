/*
 * Lays out and draws a canvas object as a name capsule with a 40-pixel colour swatch on its right
 * that carries the output grip. Clicking the swatch opens a colour picker menu. Each pick writes
 * the colour to the owner and expires its solution. An undo record is made only for the first
 * change after each opening of the menu, so a whole picking session undoes in one step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel.Special
{
  public class GH_ColourSwatchAttributes : GH_Attributes<GH_ColourSwatch>
  {
    public const int SwatchWidth = 40;
    public GH_ColourSwatchAttributes(GH_ColourSwatch owner) : base(owner)
    {
      PerformLayout();
    }
    protected override void Layout()
    {
      var wname = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.Standard);
      // Width is the name width plus 10, at least 20, plus the swatch; a name 50 wide gives 100 by
      // 20. The result is then snapped to whole units.
      Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(20, wname + 10) + SwatchWidth, 20);
      Bounds = GH_Convert.ToRectangle(Bounds);
    }

    private RectangleF NameBounds
    {
      get
      {
        var rc = Bounds;
        rc.Width -= SwatchWidth;
        return rc;
      }
    }
    private RectangleF ColourBounds
    {
      get
      {
        var rc = Bounds;
        rc.X = Bounds.Right - SwatchWidth;
        rc.Width = SwatchWidth;
        return rc;
      }
    }

    public override bool HasInputGrip
    {
      get
      {
        return false;
      }
    }
    public override bool TooltipEnabled
    {
      get
      {
        return false;
      }
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects)
        return;

      var viewport = Bounds;
      if (!canvas.Viewport.IsVisible(ref viewport, 10))
        return;

      // Gives the text capsule and the swatch capsule mirrored corner radii.
      var capsule_left = new int[] { 3, 0, 0, 3 };
      var capsule_right = new int[] { 0, 3, 3, 0 };

      var cap_text = GH_Capsule.CreateTextCapsule(NameBounds, NameBounds, GH_Palette.Hidden, Owner.NickName, capsule_left, 5);
      cap_text.Render(graphics, Selected, Owner.Locked, true);
      cap_text.Dispose();

      // Render swatch.
      var zoom_level = canvas.Viewport.Zoom;
      var cap_swatch = GH_Capsule.CreateCapsule(ColourBounds, GH_Palette.Normal, capsule_right, 5);
      cap_swatch.AddOutputGrip(OutputGrip);
      {
        cap_swatch.RenderEngine.RenderGrips(graphics);
        // The alpha test tells the alternative background renderer whether the colour is partly
        // transparent.
        cap_swatch.RenderEngine.RenderBackground_Alternative(graphics, Owner.SwatchColour, Owner.SwatchColour.A < 255);
        cap_swatch.RenderEngine.RenderHighlight(graphics);
        cap_swatch.RenderEngine.RenderOutlines(graphics, zoom_level, GH_Skin.palette_hidden_standard);
      }
      cap_swatch.Dispose();
    }

    #region Input

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      var rc = ColourBounds;
      if (rc.Contains(e.CanvasLocation))
      {
        // Restarts the change count for this menu, so its first pick records an undo event.
        m_changeCount = 0;

        // A canvas menu strip disposes itself once closed, picker and all.
        ToolStripDropDownMenu menu = new GH_CanvasMenuStrip();
        menu.ShowCheckMargin = false;
        menu.ShowImageMargin = false;
        GH_DocumentObject.Menu_AppendColourPicker(menu, Owner.SwatchColour, ColourChanged);
        GH_DocumentObject.Menu_AppendItem(menu, "Accept");
        menu.Show(sender, e.ControlLocation);
        return GH_ObjectResponse.Handled;
      }

      return base.RespondToMouseUp(sender, e);
    }

    private int m_changeCount = 0;
    private void ColourChanged(Object sender, GH_ColourPickerEventArgs e)
    {
      if (m_changeCount == 0)
        Owner.RecordUndoEvent("Colour Change");

      m_changeCount++;

      Owner.SwatchColour = e.Colour;
      // Every intermediate pick triggers a recompute, not just the final one.
      Owner.ExpireSolution(true);
    }

    #endregion
  }
}
