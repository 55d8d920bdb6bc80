// Plain stand-in of the host's API type Rhino.Geometry.NurbsCurve, written from the callers.
using System;
using System.Collections.Generic;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry;

/// <summary>
/// A NURBS curve holding its control points, weights and knots (point count + degree - 1
/// knots); evaluated by de Boor's algorithm on the homogeneous points.
/// </summary>
[Serializable]
public class NurbsCurve : Curve
{
  int m_dimension = 3;
  bool m_rational;
  int m_order;
  bool m_periodic;
  List<ControlPoint> m_points = new List<ControlPoint>();
  List<double> m_knots = new List<double>();

  public NurbsCurve(int degree, int pointCount) : this(3, false, degree + 1, pointCount) { }

  public NurbsCurve(int dimension, bool rational, int order, int pointCount)
  {
    m_dimension = dimension;
    m_rational = rational;
    m_order = order;
    for (int i = 0; i < pointCount; i++) m_points.Add(new ControlPoint(0, 0, 0));
    for (int i = 0; i < pointCount + order - 2; i++) m_knots.Add(0.0);
  }

  public NurbsCurve(NurbsCurve other)
  {
    m_dimension = other.m_dimension;
    m_rational = other.m_rational;
    m_order = other.m_order;
    m_periodic = other.m_periodic;
    m_points.AddRange(other.m_points);
    m_knots.AddRange(other.m_knots);
  }

  public NurbsCurvePointList Points { get { return new NurbsCurvePointList(m_points); } }
  public NurbsCurveKnotList Knots { get { return new NurbsCurveKnotList(m_knots, Degree); } }
  public int Order { get { return m_order; } }
  public override int Degree { get { return m_order - 1; } }
  /// <summary>
  /// IsRational is internal in this stub but public in RhinoCommon.
  /// </summary>
  internal bool IsRational { get { return m_rational; } }
  public override bool IsPeriodic { get { return m_periodic; } }

  public override bool IsValid
  {
    get
    {
      if (m_order < 2 || m_points.Count < m_order || m_knots.Count != m_points.Count + m_order - 2) return false;
      for (int i = 1; i < m_knots.Count; i++)
        if (m_knots[i] < m_knots[i - 1]) return false;
      return m_knots[Degree - 1] < m_knots[m_points.Count - 1];
    }
  }

  public override Interval Domain
  {
    get
    {
      if (m_knots.Count == 0) return new Interval(0, 0);
      return new Interval(m_knots[Degree - 1], m_knots[m_points.Count - 1]);
    }
    set
    {
      Interval old = Domain;
      double len = old.T1 - old.T0;
      if (len == 0.0 || value.T0 == value.T1) return;
      for (int i = 0; i < m_knots.Count; i++)
        m_knots[i] = value.T0 + (m_knots[i] - old.T0) / len * (value.T1 - value.T0);
    }
  }

  /// <summary>The full knot vector (the two superfluous end knots added).</summary>
  List<double> FullKnots()
  {
    List<double> u = new List<double>();
    u.Add(m_knots[0]);
    u.AddRange(m_knots);
    u.Add(m_knots[m_knots.Count - 1]);
    return u;
  }

  static int Span(List<double> u, int p, int n, double t)
  {
    int k = p;
    while (k < n - 1 && t >= u[k + 1]) k++;
    return k;
  }

  public override Point3d PointAt(double t)
  {
    int p = Degree, n = m_points.Count;
    if (p < 1 || n < m_order) return Point3d.Unset;
    List<double> u = FullKnots();
    int k = Span(u, p, n, t);
    double[,] d = new double[p + 1, 4];
    for (int j = 0; j <= p; j++)
    {
      ControlPoint cp = m_points[j + k - p];
      double w = m_rational ? cp.Weight : 1.0;
      d[j, 0] = cp.X * w; d[j, 1] = cp.Y * w; d[j, 2] = cp.Z * w; d[j, 3] = w;
    }
    for (int r = 1; r <= p; r++)
      for (int j = p; j >= r; j--)
      {
        double den = u[j + 1 + k - r] - u[j + k - p];
        double a = den == 0.0 ? 0.0 : (t - u[j + k - p]) / den;
        for (int c = 0; c < 4; c++) d[j, c] = (1.0 - a) * d[j - 1, c] + a * d[j, c];
      }
    double ww = d[p, 3] == 0.0 ? 1.0 : d[p, 3];
    return new Point3d(d[p, 0] / ww, d[p, 1] / ww, d[p, 2] / ww);
  }

  internal override double[] SpanParameters()
  {
    List<double> s = new List<double>();
    Interval d = Domain;
    for (int i = Degree - 1; i <= m_points.Count - 1; i++)
      if (s.Count == 0 || m_knots[i] > s[s.Count - 1]) s.Add(m_knots[i]);
    if (s.Count < 2) return new double[] { d.T0, d.T1 };
    return s.ToArray();
  }

  public double GrevilleParameter(int index)
  {
    double sum = 0.0;
    for (int i = index; i < index + Degree; i++) sum += m_knots[i];
    return sum / Degree;
  }

  public override bool Reverse()
  {
    m_points.Reverse();
    List<double> k = new List<double>();
    for (int i = m_knots.Count - 1; i >= 0; i--) k.Add(-m_knots[i]);
    m_knots = k;
    return true;
  }

  /// <summary>Inserts a knot value until it has multiplicity p (Boehm's algorithm).</summary>
  static void Saturate(List<double> u, List<double[]> P, int p, double t)
  {
    int s = 0;
    foreach (double x in u) if (x == t) s++;
    for (int m = s; m < p; m++)
    {
      int n = P.Count;
      int k = Span(u, p, n, t);
      List<double[]> Q = new List<double[]>();
      for (int i = 0; i <= n; i++)
      {
        if (i <= k - p) Q.Add(P[i]);
        else if (i > k) Q.Add(P[i - 1]);
        else
        {
          double den = u[i + p] - u[i];
          double a = den == 0.0 ? 0.0 : (t - u[i]) / den;
          double[] q = new double[4];
          for (int c = 0; c < 4; c++) q[c] = (1.0 - a) * P[i - 1][c] + a * P[i][c];
          Q.Add(q);
        }
      }
      u.Insert(k + 1, t);
      P.Clear();
      P.AddRange(Q);
    }
  }

  public override Curve Trim(double t0, double t1)
  {
    if (t0 == t1 || !IsValid) return null;
    if (t1 < t0) { double x = t0; t0 = t1; t1 = x; }
    Interval d = Domain;
    t0 = Math.Max(t0, d.T0);
    t1 = Math.Min(t1, d.T1);
    if (t1 <= t0) return null;
    int p = Degree;
    List<double> u = FullKnots();
    List<double[]> P = new List<double[]>();
    foreach (ControlPoint cp in m_points)
    {
      double w = m_rational ? cp.Weight : 1.0;
      P.Add(new double[] { cp.X * w, cp.Y * w, cp.Z * w, w });
    }
    Saturate(u, P, p, t0);
    Saturate(u, P, p, t1);
    int last0 = u.LastIndexOf(t0);
    int j = last0 - p + 1;
    int m = u.IndexOf(t1);
    if (j < 1 || m - 1 >= P.Count) return null;
    NurbsCurve c = new NurbsCurve(m_dimension, m_rational, m_order, m - j + 1);
    for (int i = 0; i < c.m_points.Count; i++)
    {
      double[] q = P[j - 1 + i];
      double w = q[3] == 0.0 ? 1.0 : q[3];
      c.m_points[i] = new ControlPoint(new Point3d(q[0] / w, q[1] / w, q[2] / w), m_rational ? q[3] : 1.0);
    }
    for (int i = 0; i < c.m_knots.Count; i++) c.m_knots[i] = u[j + i];
    return c;
  }

  public override bool TryGetPolyline(out Polyline polyline)
  {
    polyline = null;
    if (Degree != 1) return false;
    List<Point3d> pts = new List<Point3d>();
    foreach (ControlPoint cp in m_points) pts.Add(cp.Location);
    polyline = new Polyline(pts);
    return true;
  }

  public override NurbsCurve ToNurbsCurve()
  {
    return new NurbsCurve(this);
  }

  /// <summary>
  /// A curve on the given control points: clamped uniform knots, or, when periodic, the first
  /// degree points repeated at the end with uniform knots.
  /// </summary>
  public static NurbsCurve Create(bool periodic, int degree, IEnumerable<Point3d> points)
  {
    if (degree < 1 || points == null) return null;
    List<Point3d> pts = new List<Point3d>(points);
    if (periodic)
    {
      if (pts.Count > 1 && GeoMath.Dist(pts[0], pts[pts.Count - 1]) <= GeoMath.Zero) pts.RemoveAt(pts.Count - 1);
      if (pts.Count < degree + 1) return null;
      int n = pts.Count;
      for (int i = 0; i < degree; i++) pts.Add(pts[i]);
      NurbsCurve pc = new NurbsCurve(3, false, degree + 1, pts.Count);
      for (int i = 0; i < pts.Count; i++) pc.m_points[i] = new ControlPoint(pts[i]);
      pc.Knots.CreatePeriodicKnots(1.0);
      pc.m_periodic = true;
      return pc;
    }
    if (pts.Count < 2) return null;
    if (pts.Count <= degree) degree = pts.Count - 1;
    NurbsCurve c = new NurbsCurve(3, false, degree + 1, pts.Count);
    for (int i = 0; i < pts.Count; i++) c.m_points[i] = new ControlPoint(pts[i]);
    c.Knots.CreateUniformKnots(1.0);
    return c;
  }

  public static NurbsCurve CreateFromArc(Arc arc)
  {
    return new ArcCurve(arc).ToNurbsCurve();
  }

  public static NurbsCurve CreateFromCircle(Circle circle)
  {
    return new ArcCurve(circle).ToNurbsCurve();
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
    return new NurbsCurve(this);
  }
}
