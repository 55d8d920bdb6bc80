using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Represents a single item on the Remote Control Panel.
  /// </summary>
  public abstract class RcpItem : IRcpItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RcpItem"/> class.
    /// </summary>
    protected RcpItem()
    {
    }

    /// <summary>
    /// Gets or sets the bounds of this item.
    /// </summary>
    public virtual Rectangle Bounds
    {
      get;
      set;
    }

    /// <summary>
    /// Gets a value indicating the height of this item in an unconstrained layout.
    /// </summary>
    public virtual int DesiredHeight
    {
      // By default the desired height is the current height, so an item keeps its size in an
      // unconstrained layout.
      get { return Bounds.Height; }
    }

    /// <summary>
    /// Gets the instance guid of the owner of this item.
    /// </summary>
    public virtual Guid OwnerInstanceId
    {
      // Guid.Empty means the item has no owning document object.
      get { return Guid.Empty; }
    }

    /// <summary>
    /// Respond to a mouse click event.
    /// </summary>
    /// <param name="e">Mouse event object.</param>
    /// <returns>Event response. Can be <see cref="GH_ObjectResponse.Ignore"/> or <see cref="GH_ObjectResponse.Handled"/>.</returns>
    public virtual GH_ObjectResponse MouseClick(MouseEventArgs e)
    {
      // Every mouse handler ignores the event by default, so subclasses only override the events
      // they respond to.
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Respond to a mouse double-click event.
    /// </summary>
    /// <param name="e">Mouse event object.</param>
    /// <returns>Event response. Can be <see cref="GH_ObjectResponse.Ignore"/> or <see cref="GH_ObjectResponse.Handled"/>.</returns>
    public virtual GH_ObjectResponse MouseDoubleClick(MouseEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Respond to a mouse-down event.
    /// </summary>
    /// <param name="e">Mouse event object.</param>
    /// <returns>Event response. Can be <see cref="GH_ObjectResponse.Ignore"/> or <see cref="GH_ObjectResponse.Handled"/>.</returns>
    public virtual GH_ObjectResponse MouseDown(MouseEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Respond to a mouse move event.
    /// </summary>
    /// <param name="e">Mouse event object.</param>
    /// <returns>Event response. Can be <see cref="GH_ObjectResponse.Ignore"/> or <see cref="GH_ObjectResponse.Handled"/>.</returns>
    public virtual GH_ObjectResponse MouseMove(MouseEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Respond to a mouse up event.
    /// </summary>
    /// <param name="e">Mouse event object.</param>
    /// <returns>Event response. Can be <see cref="GH_ObjectResponse.Ignore"/> or <see cref="GH_ObjectResponse.Handled"/>.</returns>
    public virtual GH_ObjectResponse MouseUp(MouseEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Called when this item is about to be deleted.
    /// This method will also be called if the item is deemed invalid.
    /// In other words, a user deleted the owner on the canvas.
    /// </summary>
    public virtual void OnDelete()
    {
    }

    /// <summary>
    /// Render this item.
    /// </summary>
    /// <param name="graphics">Graphics to render onto.</param>
    public virtual void Render(Graphics graphics)
    {
      // Items that do not override Render draw as a filled, outlined rectangle over their bounds.
      graphics.FillRectangle(Brushes.HotPink, Bounds);
      graphics.DrawRectangle(Pens.Maroon, Bounds);
    }
  }
}
