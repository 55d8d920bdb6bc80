// Plain stand-in of the host's API type Rhino.Geometry.Sphere (an equatorial plane and a radius), written from the callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Sphere : IEquatable<Sphere>
{
  private Plane m_plane;
  private double m_radius;

  public Sphere(Point3d center, double radius)
  {
    m_plane = Plane.WorldXY;
    m_plane.Origin = center;
    m_radius = radius;
  }

  public Sphere(Plane equatorialPlane, double radius)
  {
    m_plane = equatorialPlane;
    m_radius = radius;
  }

  private static Sphere Unset => new Sphere(Plane.Unset, RhinoMath.UnsetValue);

  public Plane EquitorialPlane { get => m_plane; set => m_plane = value; }
  public Point3d Center { get => m_plane.Origin; }
  public double Radius { get => m_radius; set => m_radius = value; }
  private Point3d NorthPole => m_plane.PointAt(0.0, 0.0, m_radius);
  private Point3d SouthPole => m_plane.PointAt(0.0, 0.0, -m_radius);

  public bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0.0;

  /// <summary>Point at longitude (around the axis, from the X axis) and latitude (from the equator), in radians.</summary>
  public Point3d PointAt(double longitudeRadians, double latitudeRadians)
  {
    return Center + m_radius * NormalAt(longitudeRadians, latitudeRadians);
  }

  public Vector3d NormalAt(double longitudeRadians, double latitudeRadians)
  {
    double cl = Math.Cos(latitudeRadians);
    return cl * Math.Cos(longitudeRadians) * m_plane.XAxis + cl * Math.Sin(longitudeRadians) * m_plane.YAxis + Math.Sin(latitudeRadians) * m_plane.ZAxis;
  }

  /// <summary>The parallel (circle of constant latitude).</summary>
  public Circle LatitudeRadians(double radians)
  {
    var p = m_plane;
    p.Origin = m_plane.PointAt(0.0, 0.0, m_radius * Math.Sin(radians));
    return new Circle(p, m_radius * Math.Cos(radians));
  }

  /// <summary>The meridian through the longitude: a great circle through both poles.</summary>
  public Circle LongitudeRadians(double radians)
  {
    var x = Math.Cos(radians) * m_plane.XAxis + Math.Sin(radians) * m_plane.YAxis;
    return new Circle(new Plane(Center, x, m_plane.ZAxis), m_radius);
  }

  public bool ClosestParameter(Point3d testPoint, out double longitudeRadians, out double latitudeRadians)
  {
    m_plane.RemapToPlaneSpace(testPoint, out Point3d q);
    longitudeRadians = 0.0;
    latitudeRadians = 0.0;
    double rxy = Math.Sqrt(q.X * q.X + q.Y * q.Y);
    if (rxy == 0.0 && q.Z == 0.0) return false;
    longitudeRadians = Math.Atan2(q.Y, q.X);
    if (longitudeRadians < 0.0) longitudeRadians += 2.0 * Math.PI;
    latitudeRadians = Math.Atan2(q.Z, rxy);
    return true;
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    var v = testPoint - Center;
    if (!v.Unitize()) return NorthPole;
    return Center + m_radius * v;
  }

  public bool Transform(Transform xform)
  {
    var px = Center + m_plane.XAxis * m_radius;
    var p = m_plane;
    if (!p.Transform(xform)) return false;
    px.Transform(xform);
    m_plane = p;
    m_radius = p.Origin.DistanceTo(px);
    return true;
  }

  /// <summary>The sphere as a half circle (south to north pole) revolved around its axis.</summary>
  public RevSurface ToRevSurface()
  {
    if (!IsValid) return null;
    var meridian = new Arc(new Circle(new Plane(Center, m_plane.XAxis, m_plane.ZAxis), m_radius), new Interval(-0.5 * Math.PI, 0.5 * Math.PI));
    var axis = new Line(SouthPole, NorthPole);
    return RevSurface.Create(new ArcCurve(meridian), axis, 0.0, 2.0 * Math.PI);
  }

  public NurbsSurface ToNurbsSurface()
  {
    var rev = ToRevSurface();
    // RevSurface has no ToNurbsSurface override here, so this always gives null in this stub,
    // where RhinoCommon gives the NURBS form of the sphere.
    return rev == null ? null : rev.ToNurbsSurface();
  }

  /// <summary>Least-squares sphere through the points (solving x²+y²+z² + Dx + Ey + Fz + G = 0).</summary>
  public static Sphere FitSphereToPoints(IEnumerable<Point3d> points)
  {
    if (points == null) return Unset;
    var ata = new double[4, 4];
    var atb = new double[4];
    int n = 0;
    foreach (var p in points)
    {
      var row = new[] { p.X, p.Y, p.Z, 1.0 };
      double b = -(p.X * p.X + p.Y * p.Y + p.Z * p.Z);
      for (int i = 0; i < 4; i++)
      {
        for (int j = 0; j < 4; j++) ata[i, j] += row[i] * row[j];
        atb[i] += row[i] * b;
      }
      n++;
    }
    if (n < 4) return Unset;
    var x = Solve(ata, atb);
    if (x == null) return Unset;
    var c = new Point3d(-0.5 * x[0], -0.5 * x[1], -0.5 * x[2]);
    double r2 = c.X * c.X + c.Y * c.Y + c.Z * c.Z - x[3];
    if (!(r2 > 0.0)) return Unset;
    return new Sphere(c, Math.Sqrt(r2));
  }

  /// <summary>Gaussian elimination with partial pivoting; null when singular.</summary>
  private static double[] Solve(double[,] a, double[] b)
  {
    int n = b.Length;
    var m = (double[,])a.Clone();
    var r = (double[])b.Clone();
    double scale = 0.0;
    for (int i = 0; i < n; i++) for (int j = 0; j < n; j++) scale = Math.Max(scale, Math.Abs(m[i, j]));
    if (scale == 0.0) return null;
    for (int col = 0; col < n; col++)
    {
      int piv = col;
      for (int i = col + 1; i < n; i++) if (Math.Abs(m[i, col]) > Math.Abs(m[piv, col])) piv = i;
      if (Math.Abs(m[piv, col]) <= 1e-14 * scale) return null;
      if (piv != col)
      {
        for (int j = 0; j < n; j++) { double t = m[col, j]; m[col, j] = m[piv, j]; m[piv, j] = t; }
        double tb = r[col]; r[col] = r[piv]; r[piv] = tb;
      }
      for (int i = col + 1; i < n; i++)
      {
        double f = m[i, col] / m[col, col];
        for (int j = col; j < n; j++) m[i, j] -= f * m[col, j];
        r[i] -= f * r[col];
      }
    }
    var x = new double[n];
    for (int i = n - 1; i >= 0; i--)
    {
      double s = r[i];
      for (int j = i + 1; j < n; j++) s -= m[i, j] * x[j];
      x[i] = s / m[i, i];
    }
    return x;
  }

  public bool Equals(Sphere other) { return m_plane == other.m_plane && m_radius == other.m_radius; }
  public override bool Equals(object obj) { return obj is Sphere s && Equals(s); }
  public override int GetHashCode() { return m_plane.GetHashCode() ^ m_radius.GetHashCode(); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Sphere (R={0})", m_radius);
  }
}
