using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Represents an item owned by a Grasshopper document object.
  /// </summary>
  /// <typeparam name="T">Type of owner.</typeparam>
  public abstract class RcpDocumentObjectItem<T> : RcpItem where T : IGH_DocumentObject
  {
    private T _owner;
    /// <summary>
    /// The id is cached at construction so OwnerInstanceId still answers after OnDelete clears the
    /// owner.
    /// </summary>
    private Guid _ownerId;

    /// <summary>
    /// Tell us the clear colour for error items.
    /// </summary>
    protected static readonly Color ErrorColor = Color.DarkRed;

    /// <summary>
    /// Tell us the clear colour for edge items.
    /// </summary>
    protected static readonly Color EdgeColor = Color.Black;

    /// <summary>
    /// Tell us the clear colour for active items.
    /// </summary>
    protected static readonly Color ActiveColor = Color.YellowGreen;

    /// <summary>
    /// Tell us the clear colour for inactive items.
    /// </summary>
    protected static readonly Color InactiveColor = GH_GraphicsUtil.BlendColour(ActiveColor, Color.White, 0.5);

    /// <summary>
    /// Initializes a new instance of the <see cref="RcpDocumentObjectItem{T}"/> class.
    /// </summary>
    /// <param name="owner">Owner of this instance.</param>
    /// <exception cref="System.ArgumentNullException">owner</exception>
    protected RcpDocumentObjectItem(T owner)
    {
      // A null owner is rejected, so Owner is only the default value after OnDelete.
      if (owner == null) throw new ArgumentNullException("owner");
      _owner = owner;
      _ownerId = owner.InstanceGuid;
    }

    /// <summary>
    /// Gets the owner document object of this item.
    /// </summary>
    public T Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Gets the instance guid of the owner.
    /// </summary>
    public sealed override Guid OwnerInstanceId
    {
      get { return _ownerId; }
    }

    /// <summary>
    /// Called when this item is about to be deleted.
    /// This method will also be called if the item is deemed invalid.
    /// In other words, a user deleted the owner on the canvas.
    /// </summary>
    public override void OnDelete()
    {
      // Drops the owner reference; Owner then returns default(T), while OwnerInstanceId keeps the
      // cached id.
      _owner = default(T);
    }

    /// <summary>
    /// Calculates bounds for a visual element by shrinking the outer bounds.
    /// </summary>
    protected Rectangle ClientBounds
    {
      get
      {
        Rectangle wt = Bounds;
        // Shrinks by 2 on every side, then widens and heightens by one; bounds of 100x20 become
        // 97x17, offset by (2,2).
        wt.Inflate(-2, -2);
        wt.Width++;
        wt.Height++;
        return wt;
      }
    }

    /// <summary>
    /// Calculates region bounds for a text item.
    /// </summary>
    protected Rectangle TextBounds
    {
      get
      {
        Rectangle wt = Bounds;
        wt.Y++;
        // Text starts 10 px in and 1 px down; bounds of 100x20 become 88x19.
        wt.X += 10;
        wt.Height -= 1;
        wt.Width -= 12;
        return wt;
      }
    }
  }
}
