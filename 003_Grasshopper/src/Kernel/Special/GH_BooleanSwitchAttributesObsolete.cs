/*
 * Draws and handles the canvas object for the obsolete Boolean switch: a box with the nickname on
 * the left and a fixed-width switch area on the right that shows True or False. Layout sets
 * Bounds. PrepareForRender carves two capsules out of those bounds and caches them. ExpireLayout
 * disposes the capsules so they are rebuilt from fresh bounds. A left double-click flips the
 * owner's value, records undo, expires the layout and triggers a new solution.
 */
using System;
using GH_IO.Serialization;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Special
{
  public class GH_BooleanSwitchAttributesObsolete : GH_Attributes<GH_BooleanSwitch_Obsolete>
  {
    /// <summary>
    /// Width of the switch area. Layout adds it to the bounds width and PrepareForRender subtracts
    /// it back to find the name area.
    /// </summary>
    public const int SwitchWidth = 40;
    #region constructor / destructor
    public GH_BooleanSwitchAttributesObsolete(GH_BooleanSwitch_Obsolete owner)
      : base(owner)
    {
      PerformLayout();
    }
    #endregion

    public override void ExpireLayout()
    {
      base.ExpireLayout();

      // Dropping the cached capsules forces PrepareForRender to rebuild them to match the new
      // Bounds.
      if (m_nameCapsule != null)
      {
        m_nameCapsule.Dispose();
        m_nameCapsule = null;
      }
      if (m_switchCapsule != null)
      {
        m_switchCapsule.Dispose();
        m_switchCapsule = null;
      }
    }

    #region layout and appearance
    protected override void Layout()
    {
      Size capsuleSize = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.Standard);
      // Width is max(20, text width + 10) + 40 and height is 20; a nickname 30 units wide gives 40
      // + 40 = 80. The result is then snapped to an integer rectangle.
      Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(20, capsuleSize.Width + 10) + SwitchWidth, 20);
      Bounds = GH_Convert.ToRectangle(Bounds);
    }
    public override bool HasInputGrip
    {
      get { return false; }
    }
    public override bool TooltipEnabled
    {
      get { return false; }
    }
    #endregion

    #region input / output
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      MouseButtons mb = e.Button;

      // Only the left button toggles; every other button falls through to Ignore.
      switch (mb)
      {
        case MouseButtons.Left:
          Owner.RecordUndoEvent("Switch Toggle");
          Owner.SwitchValue = !Owner.SwitchValue;
          ExpireLayout();
          Owner.ExpireSolution(true);
          return GH_ObjectResponse.Handled;
      }

      return GH_ObjectResponse.Ignore;
    }
    #endregion

    #region rendering
    private GH_Capsule m_nameCapsule;
    private GH_Capsule m_switchCapsule;

    /// <summary>
    /// The name capsule covers Bounds minus the switch width; the switch capsule is the rightmost
    /// 40 units and carries the output grip at OutputGrip.Y.
    /// </summary>
    protected override void PrepareForRender(GH_Canvas canvas)
    {

      if (m_nameCapsule == null)
      {
        RectangleF _objBox = this.Bounds;
        _objBox.Width -= SwitchWidth;

        m_nameCapsule = GH_Capsule.CreateTextCapsule(_objBox, _objBox, GH_Palette.Hidden, Owner.NickName);
      }

      if (m_switchCapsule == null)
      {
        RectangleF _switchBox = this.Bounds;
        _switchBox.X = _switchBox.Right - SwitchWidth;
        _switchBox.Width = SwitchWidth;

        m_switchCapsule = GH_Capsule.CreateCapsule(_switchBox, GH_Palette.Normal);
        m_switchCapsule.AddOutputGrip(OutputGrip.Y);
      }
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // Drawing happens only on the Objects channel and only when the bounds, padded by 10, are
      // visible.
      if (channel != GH_CanvasChannel.Objects) return;

      RectangleF _objBox = this.Bounds;

      if (!canvas.Viewport.IsVisible(ref _objBox, 10)) return;

      // If the capsules have not been prepared, an assertion is raised and nothing is drawn.
      if (m_nameCapsule == null)
      {
        Tracing.Assert(new Guid("{B7FB2151-7F37-4e8d-B3B9-35FB69953CCB}"), "ObjectBox is null");
        return;
      }
      if (m_switchCapsule == null)
      {
        Tracing.Assert(new Guid("{B7FB2151-7F37-4e8d-B3B9-35FB69953CCB}"), "SwitchBox is null");
        return;
      }

      m_nameCapsule.Render(graphics, Selected, Owner.Locked, true);
      m_switchCapsule.Render(graphics, Selected, Owner.Locked, false);

      // The True/False label is drawn only above half zoom, offset 4 and 3 units from the switch
      // box corner.
      if (canvas.Viewport.Zoom > 0.5)
      {
        if (Owner.SwitchValue)
          graphics.DrawString("True", GH_FontServer.Standard, Brushes.Black, m_switchCapsule.Box.X + 4, m_switchCapsule.Box.Y + 3);
        else
          graphics.DrawString("False", GH_FontServer.Standard, Brushes.Black, m_switchCapsule.Box.X + 4, m_switchCapsule.Box.Y + 3);
      }
    }
    #endregion

  }
}
