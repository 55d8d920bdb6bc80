/*
 * Lightweight preview shapes for dimensions: a flat arrowhead, an arrowhead and a dot that turn
 * toward the camera, and flat or flipping 3D text. Each stores geometry on construction, moves it
 * with Remap through a plane-to-plane transform, and renders it in Draw; the camera-facing ones
 * rebuild their orientation from the viewport on every draw. None exposes a Rhino annotation, and
 * baking always returns false with an empty id.
 */
using System;
using System.Drawing;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace DimensionComponents
{
  /// <summary>
  /// Filled arrowhead lying in a fixed plane, with its tip at the plane origin and an optional tick
  /// across the tip.
  /// </summary>
  public class FlatArrow : IDimension, IGH_BakeAwareData
  {
    private readonly bool _drawTicks;
    /// <summary>
    /// Not readonly because Line is a struct and Remap transforms it in place; on a readonly field
    /// the call would change a copy.
    /// </summary>
    private Line _tick;
    private readonly Point3d[] _points;

    public FlatArrow(Plane plane, double size, bool drawTicks)
    {
      _drawTicks = drawTicks;
      // The tip sits at the origin and the base at x = size with half-width 0.25·size; for size 2
      // the corners are (0,0), (2,0.5) and (2,−0.5) in plane coordinates.
      _points = new Point3d[3];
      _points[0] = plane.Origin;
      _points[1] = plane.PointAt(size, 0.25*size);
      _points[2] = plane.PointAt(size, -0.25*size);
      _tick = new Line(plane.PointAt(0, -0.25*size, 0), plane.PointAt(0, 0.25*size, 0));
    }

    AnnotationBase IDimension.RhinoDimension => null;

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      Transform xform = Transform.PlaneToPlane(fromPlane, toPlane);
      for (int i=0; i<_points.Length; i++)
      {
        // Point3d is a struct, so each element is copied, transformed and written back.
        Point3d point = _points[i];
        point.Transform(xform);
        _points[i] = point;
      }
      _tick.Transform(xform);
    }

    /// <summary>
    /// The tick is not included in the box, only the triangle points are.
    /// </summary>
    public BoundingBox BoundingBox => new BoundingBox(_points);

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      display.DrawPolygon(_points, color, true);
      if (_drawTicks)
      {
        display.DrawLine(_tick, color);
      }
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }
  }

  /// <summary>
  /// Arrowhead along an axis whose tip is the axis start; its plane is rebuilt on each draw so the
  /// triangle turns toward the camera about the axis.
  /// </summary>
  public class RotatingArrow : IDimension, IGH_BakeAwareData
  {
    private Line _axis;
    private readonly double _length;
    private readonly double _width;

    private readonly bool _drawTick;

    public RotatingArrow(Line axis, double size, bool drawTick)
    {
      _drawTick = drawTick;
      _axis = axis;
      _length = size;
      _width = 0.5*size;
    }

    AnnotationBase IDimension.RhinoDimension => null;

    public BoundingBox BoundingBox
    {
      get
      {
        BoundingBox box = new BoundingBox(_axis.From, _axis.From);
        // The box ignores the view; it is a cube around the tip inflated by the larger extent,
        // which is _length.
        box.Inflate(Math.Max(_length, _width));
        return box;
      }
    }

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      Transform xform = Transform.PlaneToPlane(fromPlane, toPlane);
      _axis.Transform(xform);
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      Vector3d dir = _axis.Direction;
      Vector3d view = DimensionUtility.ViewVector(viewport, _axis.From);
      // The cross product is perpendicular to both the view and the axis, so the resulting plane
      // turns its face toward the camera about the axis.
      Vector3d normal = Vector3d.CrossProduct(view, dir);
      if (!normal.IsValid)
      {
        return;
      }
      Plane plane = new Plane(_axis.From, dir, normal);
      Point3d[] points = new Point3d[3];
      points[0] = _axis.From;
      points[1] = plane.PointAt(_length, 0.5*_width);
      points[2] = plane.PointAt(_length, -0.5*_width);

      display.DrawPolygon(points, color, true);
      if (_drawTick)
      {
        Point3d a = plane.PointAt(0, -0.5*_width);
        Point3d b = plane.PointAt(0, 0.5*_width);
        display.DrawLine(a, b, color);
      }
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color, double newSize)
    {
      Vector3d dir = _axis.Direction;
      Vector3d view = DimensionUtility.ViewVector(viewport, _axis.From);
      Vector3d normal = Vector3d.CrossProduct(view, dir);
      if (!normal.IsValid)
      {
        return;
      }
      Plane plane = new Plane(_axis.From, dir, normal);
      Point3d[] points = new Point3d[3];
      points[0] = _axis.From;
      points[1] = plane.PointAt(newSize, 0.25 * newSize);
      points[2] = plane.PointAt(newSize, -0.25 * newSize);

      display.DrawPolygon(points, color, true);
      if (_drawTick)
      {
        Point3d a = plane.PointAt(0, -0.25*newSize);
        Point3d b = plane.PointAt(0, 0.25*newSize);
        display.DrawLine(a, b, color);
      }
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }
  }

  public class RotatingDot : IDimension, IGH_BakeAwareData
  {
    private Point3d _centre;
    private readonly double _radius;

    public RotatingDot(Point3d centre, double radius)
    {
      _centre = centre;
      _radius = radius;
    }

    AnnotationBase IDimension.RhinoDimension => null;

    public BoundingBox BoundingBox
    {
      get
      {
        BoundingBox box = new BoundingBox(_centre, _centre);
        box.Inflate(_radius);
        return box;
      }
    }

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      Transform xform = Transform.PlaneToPlane(fromPlane, toPlane);
      _centre.Transform(xform);
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      Plane plane;
      // The near frustum plane is parallel to the screen; moving its origin to the centre gives a
      // screen-facing plane through the dot.
      viewport.GetFrustumNearPlane(out plane);
      plane.Origin = _centre;
      double thickness;
      if (!viewport.GetWorldToScreenScale(_centre, out thickness))
      {
        return;
      }
      // Screen scale is pixels per world unit, so this is the dot's diameter in pixels; it becomes
      // the segment count clamped to 4..50. At 10 px per unit and radius 0.5 that gives 10
      // segments.
      thickness *= 2.0*_radius;
      int count = Convert.ToInt32(Math.Max(Math.Min(thickness, 50), 4));
      Point3d[] points = new Point3d[count];
      for (int i = 0; i < count; i++)
      {
        double t = 2.0*Math.PI*i/count;
        double x = _radius*Math.Cos(t);
        double y = _radius*Math.Sin(t);
        points[i] = plane.PointAt(x, y);
      }
      display.DrawPolygon(points, color, true);
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }
  }

  public class FlatText3D : IDimension, IGH_BakeAwareData
  {
    private double _width;
    private double _height;
    private readonly Text3d _text;

    public FlatText3D(Plane plane, string text, double size)
    {
      // Blank text leaves _text null and the sizes zero; BoundingBox is then empty and Remap and
      // Draw do nothing.
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }
      _text = new Text3d(text, Plane.WorldXY, size);
      BoundingBox textBox = _text.BoundingBox;
      _width = textBox.Diagonal.X;
      _height = textBox.Diagonal.Y;
      // Shifting the origin back by half the extents centres the text on the given plane origin;
      // for width 4 and height 1 the origin moves to (−2,−0.5).
      plane.Origin = plane.PointAt(-0.5*_width, -0.5*_height, 0);
      _text.TextPlane = plane;
    }

    public double Width => _width;

    public double Height => _height;
    public BoundingBox BoundingBox => _text == null ? BoundingBox.Empty : _text.BoundingBox;

    AnnotationBase IDimension.RhinoDimension=>null;

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      if (_text == null)
      {
        return;
      }
      Transform xform = Transform.PlaneToPlane(fromPlane, toPlane);
      Plane plane = _text.TextPlane;
      plane.Transform(xform);
      _text.TextPlane = plane;
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      if (_text == null)
      {
        return;
      }
      display.Draw3dText(_text, color);
    }
  }
  
  /// <summary>
  /// 3D text that keeps facing the viewer and reading left to right by choosing, at each draw, one
  /// of four prepared planes.
  /// </summary>
  public class FlippingText3D : IDimension, IGH_BakeAwareData
  {
    private double _width;
    private double _height;
    private readonly Text3d _text;
    private Plane[] _plane;

    public FlippingText3D(Plane plane, string text, double size)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }
      _text = new Text3d(text, Plane.WorldXY, size);
      BoundingBox textBox = _text.BoundingBox;
      _width = textBox.Diagonal.X;
      _height = textBox.Diagonal.Y;
      Vector3d halfDiag = 0.5 * textBox.Diagonal;

      _plane = new Plane[4];
      // Each plane starts at a different corner of the same centred rectangle with its axes
      // reversed so they span that rectangle; _plane[3] keeps the normal, _plane[1] and _plane[2]
      // reverse it.
      _plane[0] = new Plane(plane.PointAt(-halfDiag.X, -halfDiag.Y), plane.XAxis, plane.YAxis);
      _plane[1] = new Plane(plane.PointAt(-halfDiag.X, halfDiag.Y), plane.XAxis, -plane.YAxis);
      _plane[2] = new Plane(plane.PointAt(halfDiag.X, -halfDiag.Y), -plane.XAxis, plane.YAxis);
      _plane[3] = new Plane(plane.PointAt(halfDiag.X, halfDiag.Y), -plane.XAxis, -plane.YAxis);
    }

    AnnotationBase IDimension.RhinoDimension => null;

    public double Width => _width;

    public double Height => _height;

    public BoundingBox BoundingBox
    {
      get
      {
        BoundingBox result = BoundingBox.Empty;
        if (_plane != null)
        {
          result.Union(_plane[0].Origin);
          result.Union(_plane[0].PointAt(_width, _height, 0));
        }
        return result;
      }
    }

    public void Remap(Plane fromPlane, Plane toPlane)
    {
      if (_plane == null)
      {
        return;
      }
      Transform xform = Transform.PlaneToPlane(fromPlane, toPlane);
      _plane[0].Transform(xform);
      _plane[1].Transform(xform);
      _plane[2].Transform(xform);
      _plane[3].Transform(xform);
    }

    bool IGH_BakeAwareData.BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      return false;
    }

    public void Draw(DisplayPipeline display, RhinoViewport viewport, Color color)
    {
      if (_plane == null)
      {
        return;
      }
      if (_text == null)
      {
        return;
      }
      bool flipY = false;
      bool flipX = false;
      Vector3d viewVector = DimensionUtility.ViewVector(viewport, _plane[0].Origin);
      Vector3d z_axis = _plane[0].ZAxis;
      // With a π/2 tolerance this is 1 when the normal points away from the camera, meaning the
      // text would be seen from behind.
      if (z_axis.IsParallelTo(viewVector, 0.5 * Math.PI) == 1)
      {
        flipY = true;
      }
      // Projecting the origin and a point 10 units along X shows whether X runs left to right on
      // screen; flipX is true when it does.
      Point2d p0 = viewport.WorldToClient(_plane[0].PointAt(0,0));
      Point2d p1 = viewport.WorldToClient(_plane[0].PointAt(10,0));
      if (p0.X < p1.X)
      {
        flipX = true;
      }
      Plane textplane;

      // Seen from behind, a reversed normal is needed: _plane[1] if X already reads rightward,
      // _plane[2] otherwise; from the front, _plane[0] or the fully reversed _plane[3].
      if (flipY)
      {
        if (flipX)
        {
          textplane = _plane[1];
        }
        else
        {
          textplane = _plane[2];
        }
      }
      else
      {
        textplane = flipX ? _plane[0] : _plane[3];
      }
      _text.TextPlane = textplane;
      display.Draw3dText(_text, color);
    }
  }
}
