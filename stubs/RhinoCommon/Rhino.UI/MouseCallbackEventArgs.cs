// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a mouse hook is told.
using System;

namespace Rhino.UI
{
  public class MouseCallbackEventArgs : EventArgs
  {
    internal MouseCallbackEventArgs(Rhino.Display.RhinoView view, System.Windows.Forms.MouseButtons button, System.Drawing.Point viewportPoint)
    {
      View = view; Button = button; ViewportPoint = viewportPoint;
    }
    public Rhino.Display.RhinoView View { get; }
    public System.Windows.Forms.MouseButtons Button { get; }
    public System.Drawing.Point ViewportPoint { get; }
    public bool Cancel { get; set; }
  }
}
