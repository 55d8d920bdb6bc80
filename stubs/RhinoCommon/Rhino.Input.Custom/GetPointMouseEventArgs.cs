// Plain stand-in of the host's API (RhinoCommon), written from its callers: what GetPoint.MouseMove tells.
using System;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
  public class GetPointMouseEventArgs : EventArgs
  {
    internal GetPointMouseEventArgs(Rhino.Display.RhinoViewport viewport, Point3d point)
    {
      Viewport = viewport; Point = point;
    }
    public Rhino.Display.RhinoViewport Viewport { get; }
    public Point3d Point { get; }
  }
}
