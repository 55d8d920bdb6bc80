// Plain stand-in of the host's API type Rhino.Geometry.Plane (origin and three orthonormal axes), written from the callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry;

/// <summary>Outcome of Plane.FitPlaneToPoints.</summary>
public enum PlaneFitResult
{
  Success = 0,
  Inconclusive = 1,
  Failure = -1
}

[Serializable]
public struct Plane : IEquatable<Plane>
{
  private Point3d m_origin;
  private Vector3d m_xaxis, m_yaxis, m_zaxis;

  /// <summary>Plane through the origin with the given normal; the X axis is any perpendicular.</summary>
  public Plane(Point3d origin, Vector3d normal)
  {
    m_origin = origin;
    m_zaxis = normal;
    m_zaxis.Unitize();
    m_xaxis = new Vector3d();
    m_xaxis.PerpendicularTo(m_zaxis);
    m_xaxis.Unitize();
    m_yaxis = Vector3d.CrossProduct(m_zaxis, m_xaxis);
    m_yaxis.Unitize();
  }

  /// <summary>Plane from an origin and two direction vectors (the Y direction is made perpendicular to X).</summary>
  public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
  {
    m_origin = origin;
    m_xaxis = xDirection;
    m_xaxis.Unitize();
    m_yaxis = yDirection - (yDirection * m_xaxis) * m_xaxis;
    m_yaxis.Unitize();
    m_zaxis = Vector3d.CrossProduct(m_xaxis, m_yaxis);
    bool ok = m_zaxis.Unitize();
    if (!ok || m_xaxis.IsZero || m_yaxis.IsZero)
    {
      m_xaxis = m_yaxis = m_zaxis = Vector3d.Unset;
    }
  }

  /// <summary>Plane through three points: origin, a point on the X axis and a point in the plane.</summary>
  public Plane(Point3d origin, Point3d xPoint, Point3d yPoint)
    : this(origin, xPoint - origin, yPoint - origin)
  {
  }

  public static Plane WorldXY => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.XAxis, m_yaxis = Vector3d.YAxis, m_zaxis = Vector3d.ZAxis };
  public static Plane WorldYZ => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.YAxis, m_yaxis = Vector3d.ZAxis, m_zaxis = Vector3d.XAxis };
  public static Plane WorldZX => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.ZAxis, m_yaxis = Vector3d.XAxis, m_zaxis = Vector3d.YAxis };
  public static Plane Unset => new Plane { m_origin = Point3d.Unset, m_xaxis = Vector3d.Unset, m_yaxis = Vector3d.Unset, m_zaxis = Vector3d.Unset };

  public Point3d Origin { get => m_origin; set => m_origin = value; }
  public double OriginX { get => m_origin.X; set => m_origin.X = value; }
  public double OriginY { get => m_origin.Y; set => m_origin.Y = value; }
  public double OriginZ { get => m_origin.Z; set => m_origin.Z = value; }
  public Vector3d XAxis { get => m_xaxis; set => m_xaxis = value; }
  public Vector3d YAxis { get => m_yaxis; set => m_yaxis = value; }
  public Vector3d ZAxis { get => m_zaxis; set => m_zaxis = value; }
  public Vector3d Normal => m_zaxis;

  public bool IsValid
  {
    get
    {
      if (!m_origin.IsValid || !m_xaxis.IsValid || !m_yaxis.IsValid || !m_zaxis.IsValid) return false;
      const double tol = 1e-6;
      if (Math.Abs(m_xaxis.Length - 1.0) > tol || Math.Abs(m_yaxis.Length - 1.0) > tol || Math.Abs(m_zaxis.Length - 1.0) > tol) return false;
      if (Math.Abs(m_xaxis * m_yaxis) > tol || Math.Abs(m_yaxis * m_zaxis) > tol || Math.Abs(m_zaxis * m_xaxis) > tol) return false;
      // right handed
      return Vector3d.CrossProduct(m_xaxis, m_yaxis) * m_zaxis > 0.0;
    }
  }

  /// <summary>The coefficients a, b, c, d of ax + by + cz + d = 0.</summary>
  public double[] GetPlaneEquation()
  {
    return new double[] { m_zaxis.X, m_zaxis.Y, m_zaxis.Z, -(m_zaxis.X * m_origin.X + m_zaxis.Y * m_origin.Y + m_zaxis.Z * m_origin.Z) };
  }

  public Point3d PointAt(double u, double v)
  {
    return m_origin + u * m_xaxis + v * m_yaxis;
  }

  public Point3d PointAt(double u, double v, double w)
  {
    return m_origin + u * m_xaxis + v * m_yaxis + w * m_zaxis;
  }

  public bool ClosestParameter(Point3d testPoint, out double s, out double t)
  {
    Vector3d v = testPoint - m_origin;
    s = v * m_xaxis;
    t = v * m_yaxis;
    return true;
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    ClosestParameter(testPoint, out double s, out double t);
    return PointAt(s, t);
  }

  /// <summary>Signed distance from the plane (positive on the side the normal points to).</summary>
  public double DistanceTo(Point3d testPoint)
  {
    return (testPoint - m_origin) * m_zaxis;
  }

  /// <summary>Coordinates of the point in this plane's axes (x, y, height above the plane).</summary>
  public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
  {
    Vector3d v = ptSample - m_origin;
    ptPlane = new Point3d(v * m_xaxis, v * m_yaxis, v * m_zaxis);
    return true;
  }

  public bool Transform(Transform xform)
  {
    if (!xform.IsValid) return false;
    Point3d o = m_origin;
    o.Transform(xform);
    Point3d px = m_origin + m_xaxis;
    Point3d py = m_origin + m_yaxis;
    px.Transform(xform);
    py.Transform(xform);
    var rc = new Plane(o, px - o, py - o);
    if (!rc.m_zaxis.IsValid) return false;
    this = rc;
    return true;
  }

  public bool Translate(Vector3d delta)
  {
    if (!delta.IsValid) return false;
    m_origin += delta;
    return true;
  }

  public bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation)
  {
    return Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));
  }

  /// <summary>Swaps the X and Y axes and reverses the Z axis.</summary>
  public void Flip()
  {
    Vector3d v = m_xaxis;
    m_xaxis = m_yaxis;
    m_yaxis = v;
    m_zaxis = -m_zaxis;
  }

  /// <summary>Least-squares plane through the points: origin at their centroid, normal along the least spread.</summary>
  public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
  {
    return FitPlaneToPoints(points, out plane, out double _);
  }

  public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane, out double maximumDeviation)
  {
    plane = Unset;
    maximumDeviation = 0.0;
    if (points == null) return PlaneFitResult.Failure;
    var pts = new List<Point3d>(points);
    if (pts.Count < 2) return PlaneFitResult.Failure;
    double cx = 0, cy = 0, cz = 0;
    foreach (var p in pts)
    {
      if (!p.IsValid) return PlaneFitResult.Failure;
      cx += p.X; cy += p.Y; cz += p.Z;
    }
    var c = new Point3d(cx / pts.Count, cy / pts.Count, cz / pts.Count);
    var m = new double[3, 3];
    foreach (var p in pts)
    {
      double dx = p.X - c.X, dy = p.Y - c.Y, dz = p.Z - c.Z;
      m[0, 0] += dx * dx; m[0, 1] += dx * dy; m[0, 2] += dx * dz;
      m[1, 1] += dy * dy; m[1, 2] += dy * dz; m[2, 2] += dz * dz;
    }
    m[1, 0] = m[0, 1]; m[2, 0] = m[0, 2]; m[2, 1] = m[1, 2];
    SymmetricEigen(m, out double[] values, out Vector3d[] vectors);
    // sort by eigenvalue descending
    int[] idx = { 0, 1, 2 };
    Array.Sort(idx, (a, b) => values[b].CompareTo(values[a]));
    double scale = Math.Max(values[idx[0]], 0.0);
    if (scale <= 1e-24) return PlaneFitResult.Failure;
    Vector3d x = vectors[idx[0]];
    Vector3d z = vectors[idx[2]];
    z.Unitize();
    x.Unitize();
    Vector3d y = Vector3d.CrossProduct(z, x);
    plane = new Plane(c, x, y);
    foreach (var p in pts)
    {
      double d = Math.Abs(plane.DistanceTo(p));
      if (d > maximumDeviation) maximumDeviation = d;
    }
    if (values[idx[1]] <= 1e-12 * scale) return PlaneFitResult.Inconclusive;
    return PlaneFitResult.Success;
  }

  /// <summary>Jacobi eigen decomposition of a symmetric 3x3 matrix.</summary>
  private static void SymmetricEigen(double[,] a, out double[] values, out Vector3d[] vectors)
  {
    var m = (double[,])a.Clone();
    var v = new double[3, 3] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
    for (int sweep = 0; sweep < 50; sweep++)
    {
      double off = Math.Abs(m[0, 1]) + Math.Abs(m[0, 2]) + Math.Abs(m[1, 2]);
      if (off < 1e-30) break;
      for (int p = 0; p < 2; p++)
        for (int q = p + 1; q < 3; q++)
        {
          if (Math.Abs(m[p, q]) < 1e-300) continue;
          double theta = (m[q, q] - m[p, p]) / (2.0 * m[p, q]);
          double t = Math.Sign(theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1.0));
          if (theta == 0.0) t = 1.0;
          double cs = 1.0 / Math.Sqrt(t * t + 1.0), sn = t * cs;
          for (int k = 0; k < 3; k++)
          {
            double mkp = m[k, p], mkq = m[k, q];
            m[k, p] = cs * mkp - sn * mkq;
            m[k, q] = sn * mkp + cs * mkq;
          }
          for (int k = 0; k < 3; k++)
          {
            double mpk = m[p, k], mqk = m[q, k];
            m[p, k] = cs * mpk - sn * mqk;
            m[q, k] = sn * mpk + cs * mqk;
          }
          for (int k = 0; k < 3; k++)
          {
            double vkp = v[k, p], vkq = v[k, q];
            v[k, p] = cs * vkp - sn * vkq;
            v[k, q] = sn * vkp + cs * vkq;
          }
        }
    }
    values = new[] { m[0, 0], m[1, 1], m[2, 2] };
    vectors = new[] { new Vector3d(v[0, 0], v[1, 0], v[2, 0]), new Vector3d(v[0, 1], v[1, 1], v[2, 1]), new Vector3d(v[0, 2], v[1, 2], v[2, 2]) };
  }

  public static bool operator ==(Plane a, Plane b)
  {
    return a.m_origin == b.m_origin && a.m_xaxis == b.m_xaxis && a.m_yaxis == b.m_yaxis && a.m_zaxis == b.m_zaxis;
  }

  public static bool operator !=(Plane a, Plane b) { return !(a == b); }

  public bool Equals(Plane other) { return this == other; }
  public override bool Equals(object obj) { return obj is Plane p && this == p; }
  public override int GetHashCode() { return m_origin.GetHashCode() ^ (m_xaxis.GetHashCode() * 397) ^ (m_yaxis.GetHashCode() * 7919); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Origin={0} XAxis={1}, YAxis={2}, ZAxis={3}", m_origin, m_xaxis, m_yaxis, m_zaxis);
  }
}
