// Plain stand-in of the host's API type Rhino.Geometry.SurfaceCurvature, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>
/// Curvature of a surface at a parameter, from the first and second fundamental forms of its
/// evaluation (second derivatives by central differences).
/// </summary>
public class SurfaceCurvature
{
  readonly double[] m_kappa = new double[2];
  readonly Vector3d[] m_dir = new Vector3d[2];

  internal SurfaceCurvature(Surface s, double u, double v)
  {
    Point = s.PointAt(u, v);
    Vector3d su, sv;
    s.Partials(u, v, out su, out sv);
    Vector3d n = GeoMath.Unit(GeoMath.Cross(su, sv));
    Normal = n;
    Interval du = s.Domain(0), dv = s.Domain(1);
    // Steps are 1e-4 of the domain length, so curvature here is a finite-difference estimate;
    // RhinoCommon evaluates exact surface derivatives.
    double hu = Math.Max(du.Length, 1e-9) * 1e-4, hv = Math.Max(dv.Length, 1e-9) * 1e-4;
    double u0 = Math.Max(du.Min, u - hu), u1 = Math.Min(du.Max, u + hu);
    double v0 = Math.Max(dv.Min, v - hv), v1 = Math.Min(dv.Max, v + hv);
    Vector3d suu = Second(s.PointAt(u0, v), s.PointAt(u, v), s.PointAt(u1, v), u - u0, u1 - u);
    Vector3d svv = Second(s.PointAt(u, v0), s.PointAt(u, v), s.PointAt(u, v1), v - v0, v1 - v);
    Point3d a = s.PointAt(u1, v1), b = s.PointAt(u1, v0), c = s.PointAt(u0, v1), d = s.PointAt(u0, v0);
    double k = (u1 - u0) * (v1 - v0);
    Vector3d suv = k == 0 ? new Vector3d(0, 0, 0) : new Vector3d((a.X - b.X - c.X + d.X) / k, (a.Y - b.Y - c.Y + d.Y) / k, (a.Z - b.Z - c.Z + d.Z) / k);
    double E = GeoMath.Dot(su, su), F = GeoMath.Dot(su, sv), G = GeoMath.Dot(sv, sv);
    double L = GeoMath.Dot(suu, n), M = GeoMath.Dot(suv, n), N = GeoMath.Dot(svv, n);
    double det = E * G - F * F;
    if (det <= 0.0) return;
    Gaussian = (L * N - M * M) / det;
    Mean = (E * N - 2 * F * M + G * L) / (2 * det);
    double disc = Math.Sqrt(Math.Max(0.0, Mean * Mean - Gaussian));
    m_kappa[0] = Mean + disc;
    m_kappa[1] = Mean - disc;
    for (int i = 0; i < 2; i++)
    {
      // Principal direction: (L - kE) a + (M - kF) b = 0 in the (su, sv) basis.
      double ka = m_kappa[i];
      double p = L - ka * E, q = M - ka * F, r = N - ka * G;
      double x, y;
      if (Math.Abs(p) + Math.Abs(q) >= Math.Abs(q) + Math.Abs(r) && Math.Abs(p) + Math.Abs(q) > 1e-14) { x = -q; y = p; }
      else if (Math.Abs(q) + Math.Abs(r) > 1e-14) { x = r; y = -q; }
      else { x = i == 0 ? 1 : 0; y = i == 0 ? 0 : 1; }
      m_dir[i] = GeoMath.Unit(new Vector3d(su.X * x + sv.X * y, su.Y * x + sv.Y * y, su.Z * x + sv.Z * y));
    }
    if (GeoMath.Len(GeoMath.Cross(m_dir[0], m_dir[1])) < 1e-9)
      m_dir[1] = GeoMath.Unit(GeoMath.Cross(n, m_dir[0]));
  }

  static Vector3d Second(Point3d a, Point3d m, Point3d b, double ha, double hb)
  {
    if (ha <= 0 || hb <= 0) return new Vector3d(0, 0, 0);
    double f = 2.0 / (ha * hb * (ha + hb));
    return new Vector3d(f * (hb * a.X - (ha + hb) * m.X + ha * b.X), f * (hb * a.Y - (ha + hb) * m.Y + ha * b.Y), f * (hb * a.Z - (ha + hb) * m.Z + ha * b.Z));
  }

  public Point3d Point { get; private set; }
  public Vector3d Normal { get; private set; }
  public double Gaussian { get; private set; }
  public double Mean { get; private set; }
  public double Kappa(int direction) { return m_kappa[direction]; }
  public Vector3d Direction(int direction) { return m_dir[direction]; }

  public Circle OsculatingCircle(int direction)
  {
    double k = m_kappa[direction];
    if (Math.Abs(k) < 1e-12) return Circle.Unset;
    double r = 1.0 / k;
    Point3d c = new Point3d(Point.X + Normal.X * r, Point.Y + Normal.Y * r, Point.Z + Normal.Z * r);
    return new Circle(new Plane(c, m_dir[direction], Normal), Math.Abs(r));
  }
}
