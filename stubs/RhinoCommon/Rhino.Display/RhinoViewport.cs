// Plain stand-in of the host's API (RhinoCommon), written from its callers: a viewport. It is a parallel view
// from above onto the world XY plane, one unit per pixel, the world origin in the middle of an
// 800 x 600 window; the camera stands 1000 units above the origin.
using System;
using System.Drawing;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
  public class RhinoViewport
  {
    const double CameraHeight = 1000.0;

    internal RhinoViewport(RhinoView parent, string name)
    {
      ParentView = parent; Name = name; Id = Guid.NewGuid();
    }

    public RhinoView ParentView { get; }
    public Guid Id { get; }
    public string Name { get; set; }
    internal Size Size { get; } = new Size(800, 600);
    public ViewportType ViewportType { get { return ViewportType.StandardModelingViewport; } }
    /// <summary>Nothing is shown, so there is nothing to move: true.</summary>
    public bool ZoomBoundingBox(BoundingBox box) { return box.IsValid; }
    public bool IsParallelProjection { get { return true; } }
    public bool IsPerspectiveProjection { get { return false; } }
    public Point3d CameraLocation { get { return new Point3d(0, 0, CameraHeight); } }
    public Vector3d CameraDirection { get { return -Vector3d.ZAxis; } }
    public Vector3d CameraZ { get { return Vector3d.ZAxis; } }
    public Plane ConstructionPlane() { return Plane.WorldXY; }
    public ConstructionPlane GetConstructionPlane() { return new ConstructionPlane(); }

    public Point2d WorldToClient(Point3d worldPoint) { return new Point2d(worldPoint.X + Size.Width / 2.0, Size.Height / 2.0 - worldPoint.Y); }
    public Line ClientToWorld(Point2d clientPoint)
    {
      GetFrustumLine(clientPoint.X, clientPoint.Y, out var line);
      return line;
    }
    /// <summary>The line through the view at a window point, from the camera's height down to -1000.</summary>
    public bool GetFrustumLine(double screenX, double screenY, out Line worldLine)
    {
      double x = screenX - Size.Width / 2.0, y = Size.Height / 2.0 - screenY;
      worldLine = new Line(new Point3d(x, y, CameraHeight), new Point3d(x, y, -CameraHeight));
      return true;
    }
    /// <summary>World to window coordinates, shifted so that the pick point is the middle of the window.</summary>
    public Transform GetPickTransform(System.Drawing.Point clientPoint)
    {
      return Transform.Translation(-(clientPoint.X - Size.Width / 2.0), -(clientPoint.Y - Size.Height / 2.0), 0) * GetTransform(CoordinateSystem.World, CoordinateSystem.Screen);
    }
    public bool GetFrustumNearPlane(out Plane nearPlane)
    {
      nearPlane = new Plane(new Point3d(0, 0, CameraHeight), Vector3d.XAxis, Vector3d.YAxis);
      return true;
    }
    /// <summary>Pixels per world unit: 1 in this view.</summary>
    public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit) { pixelsPerUnit = 1.0; return true; }

    /// <summary>World to screen: shift by half the window and flip y; clip: screen scaled to -1..1.</summary>
    public Transform GetTransform(CoordinateSystem sourceSystem, CoordinateSystem destinationSystem)
    {
      return ToWorld(destinationSystem).TryGetInverse(out var fromWorld) ? fromWorld * ToWorld(sourceSystem) : Transform.Unset;
    }
    Transform ToWorld(CoordinateSystem system)
    {
      var screen = Transform.Identity;
      screen[0, 3] = -Size.Width / 2.0; screen[1, 1] = -1; screen[1, 3] = Size.Height / 2.0;
      switch (system)
      {
        case CoordinateSystem.Screen: return screen;
        case CoordinateSystem.Clip:
          var clip = Transform.Identity;
          clip[0, 0] = Size.Width / 2.0; clip[0, 3] = Size.Width / 2.0;
          clip[1, 1] = -Size.Height / 2.0; clip[1, 3] = Size.Height / 2.0;
          clip[2, 2] = CameraHeight;
          return screen * clip;
        case CoordinateSystem.Camera: return Transform.Translation(0, 0, CameraHeight);
        default: return Transform.Identity;
      }
    }
  }
}
