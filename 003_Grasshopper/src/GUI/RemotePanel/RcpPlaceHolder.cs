/*
 * A fixed-height layout item drawn as a diagonally hatched box with a shadow and outline; its
 * DesiredHeight is its construction height.
 */
using System.Drawing;

namespace Grasshopper.GUI.RemotePanel
{
  public sealed class RcpPlaceHolder : RcpItem
  {
    private int _height = 0;
    public RcpPlaceHolder(Rectangle bounds)
    {
      this.Bounds = bounds;
      // This is the only assignment, so later Bounds changes never alter DesiredHeight.
      _height = bounds.Height;
    }
    public override int DesiredHeight
    {
      get { return _height; }
    }
    public override void Render(Graphics G)
    {
      var brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, SystemColors.Control, SystemColors.ControlDark);
      G.FillRectangle(brush, this.Bounds);
      brush.Dispose();
      GH_GraphicsUtil.ShadowRectangle(G, this.Bounds, 10, 50);
      G.DrawRectangle(SystemPens.ControlText, this.Bounds);
    }
  }
}
