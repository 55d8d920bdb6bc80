// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a display conduit is given to draw with.
using System;

namespace Rhino.Display
{
  public class DrawEventArgs : EventArgs
  {
    internal DrawEventArgs(RhinoViewport viewport, DisplayPipeline display) { Viewport = viewport; Display = display; }
    public RhinoViewport Viewport { get; }
    public DisplayPipeline Display { get; }
    public RhinoDoc RhinoDoc { get { return Viewport.ParentView.Document; } }
  }
}
