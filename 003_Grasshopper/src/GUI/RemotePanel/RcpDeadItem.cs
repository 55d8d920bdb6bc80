using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Placeholder for an item whose owner instance is missing.
  /// </summary>
  public sealed class RcpDeadItem : RcpItem
  {
    Guid _id;

    /// <summary>
    /// The id is kept so this placeholder still reports the missing owner and can be matched
    /// against it.
    /// </summary>
    public RcpDeadItem(Guid id)
    {
      _id = id;
    }

    /// <summary>
    /// Gets the ideal height of this item.
    /// </summary>
    public override int DesiredHeight
    {
      // 24 px is a fixed height, independent of what the missing item would have needed.
      get { return 24; }
    }

    /// <summary>
    /// The ID of the instance for which this Dead Item is a dopple-'ganger.
    /// </summary>
    public override Guid OwnerInstanceId
    {
      get { return _id; }
    }

    /// <summary>
    /// Renders the missing item.
    /// </summary>
    /// <param name="graphics">The graphics to draw with.</param>
    public override void Render(Graphics graphics)
    {
      graphics.FillRectangle(Brushes.DarkRed, Bounds);
      graphics.DrawString("Missing", GH_FontServer.StandardBold, Brushes.White, Bounds, GH_TextRenderingConstants.CenterCenter);
      graphics.DrawRectangle(Pens.Black, Bounds);
    }
  }
}
