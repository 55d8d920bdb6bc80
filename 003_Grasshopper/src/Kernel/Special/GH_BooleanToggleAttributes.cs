/*
 * Lays out, draws and handles the mouse for a Boolean toggle: a nickname area on the left and a
 * 50-unit button on the right that shows True or False. Layout computes both rectangles in canvas
 * units, and the mouse and tooltip handlers test against the inset button rectangle. Render builds
 * its capsules afresh on each call and disposes them at once. A left double-click inside the
 * button flips Owner.Value when zoom is at least 0.5.
 */
using System;
using Grasshopper.GUI.Canvas;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Special
{
  public class GH_BooleanToggleAttributes : GH_Attributes<GH_BooleanToggle>
  {
    /// <summary>
    /// Both rectangles are shrunk by 2 units on each side after Bounds is taken, so hit tests use
    /// an area slightly inside the drawn capsule.
    /// </summary>
    private RectangleF m_name;
    private RectangleF m_button;

    public GH_BooleanToggleAttributes(GH_BooleanToggle owner) : base(owner)
    {
      PerformLayout();
    }

    #region Layout and appearance
    protected override void Layout()
    {
      // Snapping the pivot to whole units keeps the rectangles aligned to integer coordinates.
      Pivot = GH_Convert.ToPoint(Pivot); 
      int name_w = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.Standard);
      int button_w = 50;
      // Name width is text width + 16. For text 40 wide, the name area is 56, the button 50, and
      // Bounds 106×22. After the inset, the name hit area is 52×18 and the button 46×18.
      name_w = name_w + 16;
      m_name = new RectangleF(Pivot, new Size(name_w, 22));
      m_button = new RectangleF(m_name.Right, m_name.Top, button_w, m_name.Height);
      Bounds = RectangleF.Union(m_name, m_button);
      m_name.Inflate(-2f, -2f);
      m_button.Inflate(-2f, -2f);
    }

    public override bool HasInputGrip
    {
      get { return false; }
    }

    public override bool TooltipEnabled
    {
      get { return true; }
    }
    #endregion

    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {
      // The toggle-specific tooltip appears only over the button; elsewhere the base tooltip is
      // used.
      if (m_button.Contains(point))
      {
        e.Icon = Owner.Icon_24x24;
        e.Title = "Boolean Toggle";
        e.Text = "Double click here to toggle the Boolean state";
      }
      else
      {
        base.SetupTooltip(point, e);
      }
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (sender.Viewport.Zoom >= 0.5f)
        {
          // A left press on the button is reported as handled, so base mouse-down handling does
          // not run for it; below half zoom, the base class gets the press.
          if (m_button.Contains(e.CanvasLocation))
            return GH_ObjectResponse.Handled;
        }
      }

      return base.RespondToMouseDown(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (sender.Viewport.Zoom >= 0.5f)
        {
          if (m_button.Contains(e.CanvasLocation))
          {
            // The undo record is taken before the value flips, so undo restores the previous
            // state.
            Owner.RecordUndoEvent("Toggle");
            Owner.Value = !(Owner.Value);
            Owner.ExpireSolution(true);
            return GH_ObjectResponse.Handled;
          }
        }
      }

      return base.RespondToMouseDoubleClick(sender, e);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel != GH_CanvasChannel.Objects) return;

      RectangleF rec = this.Bounds;

      if (!canvas.Viewport.IsVisible(ref rec, 10)) return;

      // The implied style supplies the nickname text color; selection and lock state can change
      // it.
      GH_PaletteStyle style = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, true);

      GH_Capsule m_capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal);
      m_capsule.Font = GH_FontServer.Standard;
      m_capsule.AddOutputGrip(OutputGrip.Y);
      m_capsule.Render(graphics, Selected, Owner.Locked, true);
      m_capsule.Dispose();

      // ZoomFadeLow is used as the text alpha. When it is 0, or the nickname is empty, no name is
      // drawn.
      int _fadeout = GH_Canvas.ZoomFadeLow;
      if ((_fadeout > 0) && (Owner.NickName.Length > 0))
      {
        SolidBrush _tgrip = new SolidBrush(Color.FromArgb(_fadeout, style.Text));
        graphics.DrawString(Owner.NickName, GH_FontServer.Standard, _tgrip, m_name, GH_TextRenderingConstants.CenterCenter);
        _tgrip.Dispose();
      }

      GH_Palette bp = GH_Palette.Black;
      style = GH_Skin.palette_black_standard;

      // The button uses the black palette and is always rendered as not selected, showing italic
      // "True" or "False" from Owner.Value.
      GH_Capsule bcapsule = GH_Capsule.CreateCapsule(m_button, bp, 1, 0);
      bcapsule.TextOrientation = GH_Orientation.horizontal_center;
      bcapsule.Font = GH_FontServer.StandardItalic;
      bcapsule.Text = Grasshopper.Utility.TernaryIf(Owner.Value, "True", "False");
      bcapsule.Render(graphics, false, Owner.Locked, false);
      bcapsule.Dispose();
    }
  }
}
