// Plain stand-in of the host's API (RhinoCommon), written from its callers: what GetPoint.MouseMove tells.
using System;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
  public class GetPointMouseEventArgs : EventArgs
  {
    internal GetPointMouseEventArgs(Rhino.Display.RhinoViewport viewport, Point3d point, System.Drawing.Point windowPoint)
    {
      Viewport = viewport; Point = point; WindowPoint = windowPoint;
    }
    public Rhino.Display.RhinoViewport Viewport { get; }
    public Point3d Point { get; }
    public System.Drawing.Point WindowPoint { get; }
    public bool ShiftKeyDown { get { return false; } }
    public bool ControlKeyDown { get { return false; } }
    public bool LeftButtonDown { get { return false; } }
  }
}
