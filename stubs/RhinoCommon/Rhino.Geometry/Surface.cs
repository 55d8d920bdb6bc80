// Plain stand-in of the host's API type Rhino.Geometry.Surface, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>
/// Base of the surface classes. Subclasses evaluate PointAt(u, v) and hold their data;
/// normals, frames and closest points are answered here from that evaluation. Kernel
/// operations return what a failed call returns.
/// </summary>
[Serializable]
public abstract class Surface : GeometryBase
{
  protected Surface() { }

  public abstract Interval Domain(int direction);
  public abstract Point3d PointAt(double u, double v);
  internal abstract void SetDomainCore(int direction, Interval domain);

  public virtual bool SetDomain(int direction, Interval domain)
  {
    if (direction < 0 || direction > 1 || !domain.IsIncreasing) return false;
    SetDomainCore(direction, domain);
    return true;
  }

  public virtual int Degree(int direction) { return 1; }
  public virtual bool IsClosed(int direction)
  {
    Interval du = Domain(0), dv = Domain(1);
    for (int i = 0; i <= 4; i++)
    {
      Point3d a, b;
      if (direction == 0)
      {
        double v = dv.ParameterAt(i / 4.0);
        a = PointAt(du.T0, v); b = PointAt(du.T1, v);
      }
      else
      {
        double u = du.ParameterAt(i / 4.0);
        a = PointAt(u, dv.T0); b = PointAt(u, dv.T1);
      }
      if (GeoMath.Dist(a, b) > 1e-10) return false;
    }
    return true;
  }
  public virtual bool IsPeriodic(int direction) { return false; }

  internal void Partials(double u, double v, out Vector3d su, out Vector3d sv)
  {
    Interval du = Domain(0), dv = Domain(1);
    double hu = Math.Max(du.Length, 1.0) * 1e-6, hv = Math.Max(dv.Length, 1.0) * 1e-6;
    double u0 = Math.Max(du.Min, u - hu), u1 = Math.Min(du.Max, u + hu);
    double v0 = Math.Max(dv.Min, v - hv), v1 = Math.Min(dv.Max, v + hv);
    Vector3d a = GeoMath.Sub(PointAt(u1, v), PointAt(u0, v));
    Vector3d b = GeoMath.Sub(PointAt(u, v1), PointAt(u, v0));
    su = u1 > u0 ? new Vector3d(a.X / (u1 - u0), a.Y / (u1 - u0), a.Z / (u1 - u0)) : new Vector3d(0, 0, 0);
    sv = v1 > v0 ? new Vector3d(b.X / (v1 - v0), b.Y / (v1 - v0), b.Z / (v1 - v0)) : new Vector3d(0, 0, 0);
  }

  public virtual Vector3d NormalAt(double u, double v)
  {
    Vector3d su, sv;
    Partials(u, v, out su, out sv);
    return GeoMath.Unit(GeoMath.Cross(su, sv));
  }

  public SurfaceCurvature CurvatureAt(double u, double v)
  {
    return new SurfaceCurvature(this, u, v);
  }

  public virtual int SpanCount(int direction)
  {
    return 1;
  }

  public bool FrameAt(double u, double v, out Plane frame)
  {
    frame = Plane.Unset;
    Vector3d su, sv;
    Partials(u, v, out su, out sv);
    if (GeoMath.Len(GeoMath.Cross(su, sv)) <= 0.0) return false;
    frame = new Plane(PointAt(u, v), su, sv);
    return true;
  }

  /// <summary>Closest point by a sampled search refined on a shrinking grid.</summary>
  public virtual bool ClosestPoint(Point3d testPoint, out double u, out double v)
  {
    Interval du = Domain(0), dv = Domain(1);
    double u0 = du.Min, u1 = du.Max, v0 = dv.Min, v1 = dv.Max;
    u = u0; v = v0;
    const int n = 16;
    for (int round = 0; round < 12; round++)
    {
      double best = double.MaxValue;
      double bu = u, bv = v;
      for (int i = 0; i <= n; i++)
        for (int j = 0; j <= n; j++)
        {
          double uu = u0 + (u1 - u0) * i / n, vv = v0 + (v1 - v0) * j / n;
          double d = GeoMath.Dist(PointAt(uu, vv), testPoint);
          if (d < best) { best = d; bu = uu; bv = vv; }
        }
      u = bu; v = bv;
      double su = (u1 - u0) / n, sv = (v1 - v0) / n;
      u0 = Math.Max(du.Min, u - su); u1 = Math.Min(du.Max, u + su);
      v0 = Math.Max(dv.Min, v - sv); v1 = Math.Min(dv.Max, v + sv);
    }
    return true;
  }

  public bool IsPlanar()
  {
    return IsPlanar(1e-8);
  }

  public bool IsPlanar(double tolerance)
  {
    Plane p;
    return TryGetPlane(out p, tolerance);
  }

  public bool TryGetPlane(out Plane plane)
  {
    return TryGetPlane(out plane, 1e-8);
  }

  public virtual bool TryGetPlane(out Plane plane, double tolerance)
  {
    plane = Plane.Unset;
    Interval du = Domain(0), dv = Domain(1);
    Plane f;
    if (!FrameAt(du.Mid, dv.Mid, out f)) return false;
    for (int i = 0; i <= 8; i++)
      for (int j = 0; j <= 8; j++)
        if (Math.Abs(GeoMath.Dot(GeoMath.Sub(PointAt(du.ParameterAt(i / 8.0), dv.ParameterAt(j / 8.0)), f.Origin), f.ZAxis)) > tolerance)
          return false;
    plane = f;
    return true;
  }

  public bool GetSurfaceSize(out double width, out double height)
  {
    Interval du = Domain(0), dv = Domain(1);
    width = new PolylineCurve(Row(du, dv.Mid, true)).GetLength();
    height = new PolylineCurve(Row(dv, du.Mid, false)).GetLength();
    return true;
  }

  IEnumerable<Point3d> Row(Interval d, double other, bool alongU)
  {
    for (int i = 0; i <= 32; i++)
    {
      double t = d.ParameterAt(i / 32.0);
      yield return alongU ? PointAt(t, other) : PointAt(other, t);
    }
  }

  /// <summary>The curve of constant parameter, as a polyline through samples of the surface.</summary>
  public virtual Curve IsoCurve(int direction, double constantParameter)
  {
    Interval du = Domain(0), dv = Domain(1);
    List<Point3d> pts = direction == 0
      ? new List<Point3d>(Row(du, constantParameter, true))
      : new List<Point3d>(Row(dv, constantParameter, false));
    return new PolylineCurve(pts);
  }

  /// <summary>
  /// Boundary side 0..3 going around the domain (v = v0, u = u1, v = v1, u = u0), sampled;
  /// subclasses with exact boundaries override.
  /// </summary>
  internal virtual Curve BoundaryCurve(int side)
  {
    Interval du = Domain(0), dv = Domain(1);
    List<Point3d> pts = new List<Point3d>();
    for (int i = 0; i <= 32; i++)
    {
      double s = i / 32.0;
      switch (side)
      {
        case 0: pts.Add(PointAt(du.ParameterAt(s), dv.T0)); break;
        case 1: pts.Add(PointAt(du.T1, dv.ParameterAt(s))); break;
        case 2: pts.Add(PointAt(du.ParameterAt(1.0 - s), dv.T1)); break;
        default: pts.Add(PointAt(du.T0, dv.ParameterAt(1.0 - s))); break;
      }
    }
    if (GeoMath.Dist(pts[0], pts[32]) > 0.0 && new PolylineCurve(pts).IsLinear(1e-10)) return new LineCurve(pts[0], pts[32]);
    return new PolylineCurve(pts);
  }

  /// <summary>A side (0 south, 1 east, 2 north, 3 west) collapsed to a point.</summary>
  public bool IsSingular(int side)
  {
    Curve c = BoundaryCurve(side);
    return c == null || c.GetLength() <= 1e-12;
  }

  public virtual NurbsSurface ToNurbsSurface()
  {
    // Every surface class without an override gives null in this stub, unlike RhinoCommon, which
    // converts any valid surface to its NURBS form.
    return null;
  }

  public Brep ToBrep()
  {
    return Brep.CreateFromSurface(this);
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public Surface Offset(double distance, double tolerance) { return null; }
  public Surface Trim(Interval u, Interval v) { return null; }
  public Curve ShortPath(Point2d start, Point2d end, double tolerance) { return null; }
  public Curve InterpolatedCurveOnSurfaceUV(IEnumerable<Point2d> points, double tolerance) { return null; }

  public static Surface CreateExtrusion(Curve profile, Vector3d direction)
  {
    if (profile == null || GeoMath.Len(direction) <= 0.0) return null;
    Point3d s = profile.PointAtStart;
    return SumSurface.Create(profile, new LineCurve(s, s + direction));
  }
  /// <summary>The ruled surface from the profile to the apex (degree 1 towards the apex).</summary>
  public static Surface CreateExtrusionToPoint(Curve profile, Point3d apexPoint)
  {
    NurbsCurve c = profile == null ? null : profile.ToNurbsCurve();
    if (c == null || !apexPoint.IsValid) return null;
    NurbsSurface s = NurbsSurface.Create(3, c.IsRational, c.Order, 2, c.Points.Count, 2);
    for (int i = 0; i < c.Points.Count; i++)
    {
      s.Points.SetControlPoint(i, 0, c.Points[i]);
      s.Points.SetControlPoint(i, 1, new ControlPoint(apexPoint, c.Points[i].Weight));
    }
    for (int i = 0; i < c.Knots.Count; i++) s.KnotsU[i] = c.Knots[i];
    s.KnotsV[0] = 0.0;
    s.KnotsV[1] = 1.0;
    return s;
  }
}
