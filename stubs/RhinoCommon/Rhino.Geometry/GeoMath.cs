// Plain stand-in helper of the host's API, written from the callers: the small vector
// arithmetic that the geometry classes of the stand-in share.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

internal static class GeoMath
{
  public const double Zero = 1e-12;

  public static Point3d Apply(Transform x, Point3d p)
  {
    double w = x.M30 * p.X + x.M31 * p.Y + x.M32 * p.Z + x.M33;
    if (w == 0.0) w = 1.0;
    return new Point3d(
      (x.M00 * p.X + x.M01 * p.Y + x.M02 * p.Z + x.M03) / w,
      (x.M10 * p.X + x.M11 * p.Y + x.M12 * p.Z + x.M13) / w,
      (x.M20 * p.X + x.M21 * p.Y + x.M22 * p.Z + x.M23) / w);
  }

  public static double Dist(Point3d a, Point3d b)
  {
    double dx = a.X - b.X, dy = a.Y - b.Y, dz = a.Z - b.Z;
    return Math.Sqrt(dx * dx + dy * dy + dz * dz);
  }

  public static Vector3d Sub(Point3d a, Point3d b)
  {
    return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
  }

  public static double Dot(Vector3d a, Vector3d b)
  {
    return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
  }

  public static Vector3d Cross(Vector3d a, Vector3d b)
  {
    return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
  }

  public static double Len(Vector3d v)
  {
    return Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
  }

  public static Vector3d Unit(Vector3d v)
  {
    double l = Len(v);
    if (l <= 0.0) return new Vector3d(0, 0, 0);
    return new Vector3d(v.X / l, v.Y / l, v.Z / l);
  }

  public static Point3d Lerp(Point3d a, Point3d b, double t)
  {
    return new Point3d(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, a.Z + (b.Z - a.Z) * t);
  }

  public static BoundingBox Box(IEnumerable<Point3d> pts)
  {
    bool any = false;
    double x0 = 0, y0 = 0, z0 = 0, x1 = 0, y1 = 0, z1 = 0;
    foreach (Point3d p in pts)
    {
      if (!any) { x0 = x1 = p.X; y0 = y1 = p.Y; z0 = z1 = p.Z; any = true; continue; }
      x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y); z0 = Math.Min(z0, p.Z);
      x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y); z1 = Math.Max(z1, p.Z);
    }
    if (!any) return BoundingBox.Empty;
    return new BoundingBox(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1));
  }

  /// <summary>Box of the points after a transform.</summary>
  public static BoundingBox Box(IEnumerable<Point3d> pts, Transform x)
  {
    List<Point3d> t = new List<Point3d>();
    foreach (Point3d p in pts) t.Add(Apply(x, p));
    return Box(t);
  }

  /// <summary>Box of the points measured in the coordinates of a plane.</summary>
  public static BoundingBox Box(IEnumerable<Point3d> pts, Plane plane)
  {
    List<Point3d> t = new List<Point3d>();
    foreach (Point3d p in pts)
    {
      Vector3d d = Sub(p, plane.Origin);
      t.Add(new Point3d(Dot(d, plane.XAxis), Dot(d, plane.YAxis), Dot(d, plane.ZAxis)));
    }
    return Box(t);
  }

  /// <summary>Parameter on the segment a-b nearest to p, clamped to [0,1].</summary>
  public static double SegmentParameter(Point3d a, Point3d b, Point3d p)
  {
    Vector3d d = Sub(b, a);
    double l2 = Dot(d, d);
    if (l2 <= 0.0) return 0.0;
    double t = Dot(Sub(p, a), d) / l2;
    return t < 0.0 ? 0.0 : (t > 1.0 ? 1.0 : t);
  }
}
