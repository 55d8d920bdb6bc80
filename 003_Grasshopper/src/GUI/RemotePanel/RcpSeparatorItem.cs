using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Defines a visual separator used to organize remote panel information.
  /// </summary>
  public sealed class RcpSeparatorItem : RcpItem
  {
    #region properties
    /// <summary>
    /// Initializes a new separator item.
    /// </summary>
    public RcpSeparatorItem()
    { }

    /// <summary>
    /// Gets the ideal height of this item.
    /// </summary>
    public override int DesiredHeight
    {
      // A fixed 6 px height leaves room for the line drawn at the vertical midpoint.
      get { return 6; }
    }

    /// <summary>
    /// Separators belong to no document object, hence the empty id.
    /// </summary>
    public override Guid OwnerInstanceId
    {
      get { return Guid.Empty; }
    }
    #endregion

    /// <summary>
    /// Renders the separator.
    /// </summary>
    /// <param name="graphics">The graphics to draw with.</param>
    public override void Render(Graphics graphics)
    {
      int x1 = Bounds.X;
      int x2 = Bounds.Right;
      // Midpoint of the row, using integer division. For example, Y = 40 and Height = 6 give 43.
      int y1 = Bounds.Y + (Bounds.Height / 2);
      int y2 = y1 + 1;

      // Alpha 100 of 255 gives a faint black line.
      Pen linepen = new Pen(Color.FromArgb(100, Color.Black));
      linepen.DashPattern = new float[] { 2, 2 };
      graphics.DrawLine(linepen, x1, y1, x2, y1);
      linepen.Dispose();
    }
  }
}
