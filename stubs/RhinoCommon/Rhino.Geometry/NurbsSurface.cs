// Plain stand-in of the host's API type Rhino.Geometry.NurbsSurface, written from the callers.
using System;
using System.Collections.Generic;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry;

/// <summary>
/// A NURBS surface holding its grid of control points (point (u, v) at u * CountV + v) and
/// its two knot lists; evaluated from the B-spline basis functions.
/// </summary>
[Serializable]
public class NurbsSurface : Surface
{
  int m_dimension = 3;
  bool m_rational;
  int m_order_u, m_order_v, m_count_u, m_count_v;
  List<ControlPoint> m_points = new List<ControlPoint>();
  List<double> m_knots_u = new List<double>();
  List<double> m_knots_v = new List<double>();

  NurbsSurface(int dimension, bool rational, int orderU, int orderV, int countU, int countV)
  {
    m_dimension = dimension;
    m_rational = rational;
    m_order_u = orderU; m_order_v = orderV;
    m_count_u = countU; m_count_v = countV;
    for (int i = 0; i < countU * countV; i++) m_points.Add(new ControlPoint(0, 0, 0));
    for (int i = 0; i < countU + orderU - 2; i++) m_knots_u.Add(0.0);
    for (int i = 0; i < countV + orderV - 2; i++) m_knots_v.Add(0.0);
  }

  public NurbsSurface(NurbsSurface other)
  {
    m_dimension = other.m_dimension; m_rational = other.m_rational;
    m_order_u = other.m_order_u; m_order_v = other.m_order_v;
    m_count_u = other.m_count_u; m_count_v = other.m_count_v;
    m_points.AddRange(other.m_points);
    m_knots_u.AddRange(other.m_knots_u);
    m_knots_v.AddRange(other.m_knots_v);
  }

  public static NurbsSurface Create(int dimension, bool isRational, int order0, int order1, int controlPointCount0, int controlPointCount1)
  {
    if (order0 < 2 || order1 < 2 || controlPointCount0 < order0 || controlPointCount1 < order1) return null;
    return new NurbsSurface(dimension, isRational, order0, order1, controlPointCount0, controlPointCount1);
  }

  public NurbsSurfacePointList Points { get { return new NurbsSurfacePointList(this, m_points, m_count_u, m_count_v); } }
  /// <summary>
  /// KnotsU and KnotsV are internal in this stub but public in RhinoCommon.
  /// </summary>
  internal NurbsSurfaceKnotList KnotsU { get { return new NurbsSurfaceKnotList(m_knots_u, m_order_u - 1); } }
  internal NurbsSurfaceKnotList KnotsV { get { return new NurbsSurfaceKnotList(m_knots_v, m_order_v - 1); } }
  public override int Degree(int direction) { return (direction == 0 ? m_order_u : m_order_v) - 1; }

  public override bool IsValid
  {
    get { return m_order_u >= 2 && m_order_v >= 2 && Domain(0).IsIncreasing && Domain(1).IsIncreasing; }
  }

  public override Interval Domain(int direction)
  {
    List<double> k = direction == 0 ? m_knots_u : m_knots_v;
    int p = (direction == 0 ? m_order_u : m_order_v) - 1;
    int n = direction == 0 ? m_count_u : m_count_v;
    if (k.Count == 0) return new Interval(0, 0);
    return new Interval(k[p - 1], k[n - 1]);
  }

  internal override void SetDomainCore(int direction, Interval domain)
  {
    List<double> k = direction == 0 ? m_knots_u : m_knots_v;
    Interval old = Domain(direction);
    if (old.Length == 0.0) return;
    for (int i = 0; i < k.Count; i++)
      k[i] = domain.T0 + (k[i] - old.T0) / old.Length * domain.Length;
  }

  /// <summary>The n basis function values of degree p at t (knots without the superfluous ends).</summary>
  static double[] Basis(List<double> knots, int p, int n, double t)
  {
    List<double> u = new List<double>();
    u.Add(knots[0]);
    u.AddRange(knots);
    u.Add(knots[knots.Count - 1]);
    double lo = u[p], hi = u[n];
    if (t < lo) t = lo;
    if (t > hi) t = hi;
    int m = u.Count - 1;
    double[] N = new double[m];
    int span = p;
    while (span < n - 1 && t >= u[span + 1]) span++;
    N[span] = 1.0;
    for (int d = 1; d <= p; d++)
      for (int i = 0; i < m - d; i++)
      {
        double a = u[i + d] - u[i], b = u[i + d + 1] - u[i + 1];
        double left = a == 0.0 ? 0.0 : (t - u[i]) / a * N[i];
        double right = b == 0.0 ? 0.0 : (u[i + d + 1] - t) / b * N[i + 1];
        N[i] = left + right;
      }
    double[] r = new double[n];
    Array.Copy(N, r, n);
    return r;
  }

  public override Point3d PointAt(double u, double v)
  {
    if (m_points.Count == 0) return Point3d.Unset;
    double[] bu = Basis(m_knots_u, m_order_u - 1, m_count_u, u);
    double[] bv = Basis(m_knots_v, m_order_v - 1, m_count_v, v);
    double x = 0, y = 0, z = 0, w = 0;
    for (int i = 0; i < m_count_u; i++)
    {
      if (bu[i] == 0.0) continue;
      for (int j = 0; j < m_count_v; j++)
      {
        if (bv[j] == 0.0) continue;
        ControlPoint cp = m_points[i * m_count_v + j];
        double f = bu[i] * bv[j] * (m_rational ? cp.Weight : 1.0);
        x += f * cp.X; y += f * cp.Y; z += f * cp.Z; w += f;
      }
    }
    if (w == 0.0) w = 1.0;
    return new Point3d(x / w, y / w, z / w);
  }

  public override int SpanCount(int direction)
  {
    List<double> k = direction == 0 ? m_knots_u : m_knots_v;
    int p = (direction == 0 ? m_order_u : m_order_v) - 1;
    int n = direction == 0 ? m_count_u : m_count_v;
    int spans = 0;
    for (int i = p - 1; i < n - 1; i++)
      if (k[i + 1] > k[i]) spans++;
    return spans;
  }

  /// <summary>An inner knot repeated degree times (a crease) in the direction.</summary>
  internal bool HasKink(int direction)
  {
    List<double> k = direction == 0 ? m_knots_u : m_knots_v;
    int p = (direction == 0 ? m_order_u : m_order_v) - 1;
    int n = direction == 0 ? m_count_u : m_count_v;
    Interval d = Domain(direction);
    for (int i = p - 1; i <= n - 1; i++)
    {
      if (k[i] <= d.Min || k[i] >= d.Max) continue;
      int m = 0;
      foreach (double x in k) if (x == k[i]) m++;
      if (m >= p) return true;
    }
    return false;
  }

  internal double Greville(int direction, int index)
  {
    List<double> k = direction == 0 ? m_knots_u : m_knots_v;
    int p = (direction == 0 ? m_order_u : m_order_v) - 1;
    double sum = 0.0;
    for (int i = index; i < index + p; i++) sum += k[i];
    return sum / p;
  }

  /// <summary>
  /// The exact iso curve: direction 0 runs along u at v = constantParameter (each column of
  /// control points blended by the v basis), direction 1 along v at u = constantParameter.
  /// </summary>
  public override Curve IsoCurve(int direction, double constantParameter)
  {
    bool alongU = direction == 0;
    int n = alongU ? m_count_u : m_count_v;
    int order = alongU ? m_order_u : m_order_v;
    double[] b = alongU ? Basis(m_knots_v, m_order_v - 1, m_count_v, constantParameter) : Basis(m_knots_u, m_order_u - 1, m_count_u, constantParameter);
    NurbsCurve c = new NurbsCurve(3, m_rational, order, n);
    for (int i = 0; i < n; i++)
    {
      double x = 0, y = 0, z = 0, w = 0;
      for (int j = 0; j < b.Length; j++)
      {
        if (b[j] == 0.0) continue;
        ControlPoint cp = alongU ? m_points[i * m_count_v + j] : m_points[j * m_count_v + i];
        double f = b[j] * (m_rational ? cp.Weight : 1.0);
        x += f * cp.X; y += f * cp.Y; z += f * cp.Z; w += f;
      }
      if (w == 0.0) w = 1.0;
      c.Points[i] = new ControlPoint(new Point3d(x / w, y / w, z / w), w);
    }
    List<double> k = alongU ? m_knots_u : m_knots_v;
    for (int i = 0; i < k.Count; i++) c.Knots[i] = k[i];
    return c;
  }

  public override NurbsSurface ToNurbsSurface()
  {
    return new NurbsSurface(this);
  }

  /// <summary>A surface on a grid of control points (u-major), with clamped uniform knots.</summary>
  public static NurbsSurface CreateFromPoints(IEnumerable<Point3d> points, int uCount, int vCount, int uDegree, int vDegree)
  {
    List<Point3d> pts = new List<Point3d>(points);
    if (uCount < 2 || vCount < 2 || pts.Count != uCount * vCount) return null;
    uDegree = Math.Max(1, Math.Min(uDegree, uCount - 1));
    vDegree = Math.Max(1, Math.Min(vDegree, vCount - 1));
    NurbsSurface s = new NurbsSurface(3, false, uDegree + 1, vDegree + 1, uCount, vCount);
    for (int i = 0; i < pts.Count; i++) s.m_points[i] = new ControlPoint(pts[i]);
    s.KnotsU.CreateUniformKnots(1.0);
    s.KnotsV.CreateUniformKnots(1.0);
    return s;
  }

  /// <summary>
  /// The ruled surface between two curves whose NURBS forms have the same degree and knots
  /// (degree 1 across); other pairs need the host's kernel and fail.
  /// </summary>
  public static NurbsSurface CreateRuledSurface(Curve curveA, Curve curveB)
  {
    if (curveA == null || curveB == null) return null;
    NurbsCurve a = curveA.ToNurbsCurve(), b = curveB.ToNurbsCurve();
    if (a == null || b == null || a.Degree != b.Degree || a.Points.Count != b.Points.Count) return null;
    for (int i = 0; i < a.Knots.Count; i++)
      if (Math.Abs(a.Knots[i] - b.Knots[i]) > 1e-12) return null;
    NurbsSurface s = new NurbsSurface(3, a.IsRational || b.IsRational, a.Order, 2, a.Points.Count, 2);
    for (int i = 0; i < a.Points.Count; i++)
    {
      s.m_points[i * 2] = a.Points[i];
      s.m_points[i * 2 + 1] = b.Points[i];
    }
    for (int i = 0; i < a.Knots.Count; i++) s.m_knots_u[i] = a.Knots[i];
    s.m_knots_v[0] = 0.0;
    s.m_knots_v[1] = 1.0;
    return s;
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public static NurbsSurface CreateThroughPoints(IEnumerable<Point3d> points, int uCount, int vCount, int uDegree, int vDegree, bool uClosed, bool vClosed) { return null; }
  public static NurbsSurface CreateRailRevolvedSurface(Curve profile, Curve rail, Line axis, bool scaleHeight) { return null; }
  public static NurbsSurface CreateNetworkSurface(IEnumerable<Curve> uCurves, int uContinuityStart, int uContinuityEnd, IEnumerable<Curve> vCurves, int vContinuityStart, int vContinuityEnd, double edgeTolerance, double interiorTolerance, double angleTolerance, out int error)
  {
    error = 1;
    return null;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (ControlPoint cp in m_points) pts.Add(cp.Location);
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    for (int i = 0; i < m_points.Count; i++)
      m_points[i] = new ControlPoint(GeoMath.Apply(xform, m_points[i].Location), m_points[i].Weight);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    for (int i = 0; i < m_points.Count; i++)
      m_points[i] = new ControlPoint(morph.MorphPoint(m_points[i].Location), m_points[i].Weight);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new NurbsSurface(this);
  }
}
