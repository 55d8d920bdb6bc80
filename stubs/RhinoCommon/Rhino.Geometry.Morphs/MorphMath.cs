// Plain stand-in helper of the host's API, written from the callers: the axis arithmetic the
// morph classes share.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

internal static class MorphMath
{
  /// <summary>Parameter of the projection of p on the axis a-b (0 at a, 1 at b).</summary>
  public static double AxisParameter(Point3d a, Point3d b, Point3d p)
  {
    Vector3d d = new Vector3d(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
    double l2 = d.X * d.X + d.Y * d.Y + d.Z * d.Z;
    if (l2 <= 0.0) return 0.0;
    return ((p.X - a.X) * d.X + (p.Y - a.Y) * d.Y + (p.Z - a.Z) * d.Z) / l2;
  }

  /// <summary>p rotated by angle about the axis through a with direction d.</summary>
  public static Point3d Rotate(Point3d p, Point3d a, Vector3d d, double angle)
  {
    double l = Math.Sqrt(d.X * d.X + d.Y * d.Y + d.Z * d.Z);
    if (l <= 0.0) return p;
    double kx = d.X / l, ky = d.Y / l, kz = d.Z / l;
    double vx = p.X - a.X, vy = p.Y - a.Y, vz = p.Z - a.Z;
    double c = Math.Cos(angle), s = Math.Sin(angle);
    double kv = (kx * vx + ky * vy + kz * vz) * (1.0 - c);
    double cx = ky * vz - kz * vy, cy = kz * vx - kx * vz, cz = kx * vy - ky * vx;
    return new Point3d(a.X + vx * c + cx * s + kx * kv, a.Y + vy * c + cy * s + ky * kv, a.Z + vz * c + cz * s + kz * kv);
  }

  /// <summary>A plane through a whose normal runs along the axis a-b.</summary>
  public static Plane AxisPlane(Point3d a, Point3d b)
  {
    return new Plane(a, new Vector3d(b.X - a.X, b.Y - a.Y, b.Z - a.Z));
  }
}
