using System;

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// Event arguments for layout changes.
  /// </summary>
  public class RcpLayoutEventArgs : EventArgs
  {
    private readonly RcpLayoutKind _kind;
    private readonly RcpLayout _layout;

    /// <summary>
    /// Initializes a new instance of the <see cref="RcpLayoutEventArgs"/> class.
    /// </summary>
    /// <param name="layout">Layout that changed.</param>
    /// <param name="kind">Kind of change.</param>
    public RcpLayoutEventArgs(RcpLayout layout, RcpLayoutKind kind)
    {
      // Both values are stored as given; the layout is not checked for null.
      _kind = kind;
      _layout = layout;
    }

    /// <summary>
    /// Gets the layout that changed.
    /// </summary>
    public RcpLayout Layout
    {
      get { return _layout; }
    }

    /// <summary>
    /// Gets the kind of change.
    /// </summary>
    public RcpLayoutKind Kind
    {
      get { return _kind; }
    }
  }
}
