// Plain stand-in of the host's API (RhinoCommon), written from its callers: what RhinoView.SetActive tells.
using System;

namespace Rhino.Display
{
  public class ViewEventArgs : EventArgs
  {
    internal ViewEventArgs(RhinoView view) { View = view; }
    public RhinoView View { get; }
  }
}
