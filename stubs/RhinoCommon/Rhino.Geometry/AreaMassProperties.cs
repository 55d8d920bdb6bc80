// Plain stand-in of the host's API type Rhino.Geometry.AreaMassProperties, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>
/// Area, centroid and second moments of meshes and of planar closed curves (Green's theorem on
/// the curve's own evaluation). Surfaces and Breps need the host's kernel: Compute returns null.
/// </summary>
public class AreaMassProperties : IDisposable
{
  readonly MassMoments m_m;

  AreaMassProperties(MassMoments m)
  {
    m_m = m;
  }

  public double Area { get { return Math.Abs(m_m.M0); } }
  public Point3d Centroid { get { return m_m.Centroid; } }
  public Vector3d CentroidCoordinatesSecondMoments { get { return Abs(m_m.CentroidSecondMoments); } }
  public Vector3d CentroidCoordinatesSecondMomentsError { get { return new Vector3d(0, 0, 0); } }
  public Vector3d CentroidCoordinatesMomentsOfInertia { get { return Abs(m_m.CentroidMomentsOfInertia); } }
  public Vector3d CentroidCoordinatesMomentsOfInertiaError { get { return new Vector3d(0, 0, 0); } }

  public Vector3d CentroidCoordinatesRadiiOfGyration
  {
    get
    {
      Vector3d i = CentroidCoordinatesMomentsOfInertia;
      double a = Area;
      return a == 0.0 ? new Vector3d(0, 0, 0) : new Vector3d(Math.Sqrt(i.X / a), Math.Sqrt(i.Y / a), Math.Sqrt(i.Z / a));
    }
  }

  static Vector3d Abs(Vector3d v) { return new Vector3d(Math.Abs(v.X), Math.Abs(v.Y), Math.Abs(v.Z)); }

  public void Dispose() { }

  public static AreaMassProperties Compute(Mesh mesh)
  {
    if (mesh == null || mesh.Faces.Count == 0) return null;
    MassMoments m = new MassMoments();
    foreach (MeshFace f in mesh.Faces)
    {
      AddTriangle(m, mesh.V(f.A), mesh.V(f.B), mesh.V(f.C));
      if (f.IsQuad) AddTriangle(m, mesh.V(f.A), mesh.V(f.C), mesh.V(f.D));
    }
    return new AreaMassProperties(m);
  }

  static void AddTriangle(MassMoments m, Point3d a, Point3d b, Point3d c)
  {
    double area = GeoMath.Len(GeoMath.Cross(GeoMath.Sub(b, a), GeoMath.Sub(c, a))) / 2.0;
    m.AddSimplex(area, a, b, c);
  }

  /// <summary>The region a closed planar curve bounds, by Green's theorem in the curve's plane.</summary>
  public static AreaMassProperties Compute(Curve closedPlanarCurve)
  {
    Plane pl;
    if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed || !closedPlanarCurve.TryGetPlane(out pl)) return null;
    // Region integrals of 1, u, v, uu, vv, uv over the plane coordinates.
    double i1 = 0, iu = 0, iv = 0, iuu = 0, ivv = 0, iuv = 0;
    double[] gx = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
    double[] gw = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };
    double[] s = closedPlanarCurve.SpanParameters();
    for (int i = 0; i < s.Length - 1; i++)
    {
      const int n = 16;
      double h = (s[i + 1] - s[i]) / n;
      for (int k = 0; k < n; k++)
      {
        double mid = s[i] + (k + 0.5) * h;
        for (int g = 0; g < gx.Length; g++)
        {
          double t = mid + 0.5 * h * gx[g], w = gw[g] * 0.5 * h;
          Vector3d d = GeoMath.Sub(closedPlanarCurve.PointAt(t), pl.Origin);
          double u = GeoMath.Dot(d, pl.XAxis), v = GeoMath.Dot(d, pl.YAxis);
          double dv = GeoMath.Dot(closedPlanarCurve.FirstDerivative(t), pl.YAxis);
          i1 += w * u * dv;
          iu += w * u * u / 2.0 * dv;
          iv += w * u * v * dv;
          iuu += w * u * u * u / 3.0 * dv;
          ivv += w * u * v * v * dv;
          iuv += w * u * u * v / 2.0 * dv;
        }
      }
    }
    if (i1 < 0) { i1 = -i1; iu = -iu; iv = -iv; iuu = -iuu; ivv = -ivv; iuv = -iuv; }
    MassMoments m = new MassMoments();
    Point3d o = pl.Origin;
    Vector3d X = pl.XAxis, Y = pl.YAxis;
    m.M0 = i1;
    m.X = o.X * i1 + X.X * iu + Y.X * iv;
    m.Y = o.Y * i1 + X.Y * iu + Y.Y * iv;
    m.Z = o.Z * i1 + X.Z * iu + Y.Z * iv;
    m.XX = Sq(o.X, X.X, Y.X, i1, iu, iv, iuu, ivv, iuv);
    m.YY = Sq(o.Y, X.Y, Y.Y, i1, iu, iv, iuu, ivv, iuv);
    m.ZZ = Sq(o.Z, X.Z, Y.Z, i1, iu, iv, iuu, ivv, iuv);
    return new AreaMassProperties(m);
  }

  /// <summary>Integral of (o + u x + v y)^2 over the region.</summary>
  static double Sq(double o, double x, double y, double i1, double iu, double iv, double iuu, double ivv, double iuv)
  {
    return o * o * i1 + 2 * o * x * iu + 2 * o * y * iv + x * x * iuu + y * y * ivv + 2 * x * y * iuv;
  }

  // Areas of freeform surfaces need the host's kernel.
  public static AreaMassProperties Compute(Brep brep) { return null; }
}
