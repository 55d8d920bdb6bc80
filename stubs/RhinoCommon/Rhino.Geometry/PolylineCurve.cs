// Plain stand-in of the host's API type Rhino.Geometry.PolylineCurve, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A curve through a list of points; segment i spans the parameters [i, i+1].</summary>
[Serializable]
public class PolylineCurve : Curve
{
  List<Point3d> m_points = new List<Point3d>();
  List<double> m_t = new List<double>();

  public PolylineCurve() { }
  public PolylineCurve(IEnumerable<Point3d> points)
  {
    if (points != null) m_points.AddRange(points);
    ResetParameters();
  }
  public PolylineCurve(PolylineCurve other)
  {
    m_points.AddRange(other.m_points);
    m_t.AddRange(other.m_t);
  }

  void ResetParameters()
  {
    m_t.Clear();
    for (int i = 0; i < m_points.Count; i++) m_t.Add(i);
  }

  public int PointCount { get { return m_points.Count; } }
  public Point3d Point(int index) { return m_points[index]; }

  public override int SpanCount { get { return Math.Max(0, m_points.Count - 1); } }

  public override Interval Domain
  {
    get { return m_t.Count == 0 ? new Interval(0, 0) : new Interval(m_t[0], m_t[m_t.Count - 1]); }
    set
    {
      Interval old = Domain;
      double len = old.T1 - old.T0;
      for (int i = 0; i < m_t.Count; i++)
        m_t[i] = len == 0.0 ? value.T0 : value.T0 + (m_t[i] - old.T0) / len * (value.T1 - value.T0);
    }
  }

  public override bool IsValid { get { return m_points.Count >= 2; } }

  public override bool IsClosed
  {
    get { return m_points.Count > 2 && GeoMath.Dist(m_points[0], m_points[m_points.Count - 1]) <= GeoMath.Zero; }
  }

  /// <summary>Segment index holding t and the 0-1 parameter on it.</summary>
  int Segment(double t, out double s)
  {
    int n = m_points.Count - 1;
    s = 0.0;
    if (n < 1) return -1;
    int i = 0;
    while (i < n - 1 && t > m_t[i + 1]) i++;
    double len = m_t[i + 1] - m_t[i];
    s = len == 0.0 ? 0.0 : (t - m_t[i]) / len;
    return i;
  }

  public override Point3d PointAt(double t)
  {
    if (m_points.Count == 0) return Point3d.Unset;
    if (m_points.Count == 1) return m_points[0];
    double s;
    int i = Segment(t, out s);
    return GeoMath.Lerp(m_points[i], m_points[i + 1], s);
  }

  internal override Vector3d FirstDerivative(double t)
  {
    if (m_points.Count < 2) return new Vector3d(0, 0, 0);
    double s;
    int i = Segment(t, out s);
    if (s >= 1.0 && i < m_points.Count - 2) i++;
    double len = m_t[i + 1] - m_t[i];
    Vector3d d = GeoMath.Sub(m_points[i + 1], m_points[i]);
    if (len == 0.0) return d;
    return new Vector3d(d.X / len, d.Y / len, d.Z / len);
  }

  internal override double[] SpanParameters()
  {
    return m_t.ToArray();
  }

  internal override double LengthBetween(double t0, double t1)
  {
    if (t1 < t0) { double x = t0; t0 = t1; t1 = x; }
    List<Point3d> pts = new List<Point3d> { PointAt(t0) };
    for (int i = 0; i < m_t.Count; i++)
      if (m_t[i] > t0 && m_t[i] < t1) pts.Add(m_points[i]);
    pts.Add(PointAt(t1));
    double sum = 0.0;
    for (int i = 0; i < pts.Count - 1; i++) sum += GeoMath.Dist(pts[i], pts[i + 1]);
    return sum;
  }

  public override bool ClosestPoint(Point3d testPoint, out double t)
  {
    t = 0.0;
    if (m_points.Count == 0) return false;
    double best = double.MaxValue;
    t = m_t[0];
    for (int i = 0; i < m_points.Count - 1; i++)
    {
      double s = GeoMath.SegmentParameter(m_points[i], m_points[i + 1], testPoint);
      double d = GeoMath.Dist(GeoMath.Lerp(m_points[i], m_points[i + 1], s), testPoint);
      if (d < best) { best = d; t = m_t[i] + s * (m_t[i + 1] - m_t[i]); }
    }
    return true;
  }

  public override bool TryGetPolyline(out Polyline polyline)
  {
    polyline = new Polyline(m_points);
    return true;
  }

  public override bool Reverse()
  {
    m_points.Reverse();
    List<double> t = new List<double>();
    for (int i = m_t.Count - 1; i >= 0; i--) t.Add(-m_t[i]);
    m_t = t;
    return true;
  }

  public override Curve Trim(double t0, double t1)
  {
    if (t0 == t1 || m_points.Count < 2) return null;
    bool rev = t1 < t0;
    // This stub always swaps reversed parameters. RhinoCommon, for a closed curve, instead keeps
    // the part that runs across the seam.
    if (rev) { double x = t0; t0 = t1; t1 = x; }
    PolylineCurve c = new PolylineCurve();
    c.m_points.Add(PointAt(t0));
    c.m_t.Add(t0);
    for (int i = 0; i < m_t.Count; i++)
      if (m_t[i] > t0 && m_t[i] < t1) { c.m_points.Add(m_points[i]); c.m_t.Add(m_t[i]); }
    c.m_points.Add(PointAt(t1));
    c.m_t.Add(t1);
    return c;
  }

  public override bool ChangeClosedCurveSeam(double t)
  {
    if (!IsClosed) return false;
    Interval d = Domain;
    double len = d.T1 - d.T0;
    List<Point3d> pts = new List<Point3d>();
    PolylineCurve a = (PolylineCurve)Trim(t, d.T1), b = (PolylineCurve)Trim(d.T0, t);
    if (a == null || b == null) return false;
    pts.AddRange(a.m_points);
    for (int i = 1; i < b.m_points.Count; i++) pts.Add(b.m_points[i]);
    m_points = pts;
    ResetParameters();
    Domain = new Interval(t, t + len);
    return true;
  }

  public override NurbsCurve ToNurbsCurve()
  {
    if (m_points.Count < 2) return null;
    NurbsCurve n = NurbsCurve.Create(false, 1, m_points);
    for (int i = 0; i < m_t.Count; i++) n.Knots[i] = m_t[i];
    return n;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    return m_points;
  }

  internal override bool TransformHeld(Transform xform)
  {
    for (int i = 0; i < m_points.Count; i++) m_points[i] = GeoMath.Apply(xform, m_points[i]);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    for (int i = 0; i < m_points.Count; i++) m_points[i] = morph.MorphPoint(m_points[i]);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new PolylineCurve(this);
  }
}
