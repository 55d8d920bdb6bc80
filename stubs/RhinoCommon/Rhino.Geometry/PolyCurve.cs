// Plain stand-in of the host's API type Rhino.Geometry.PolyCurve, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A chain of segment curves; segment i takes the parameters [m_t[i], m_t[i+1]].</summary>
[Serializable]
public class PolyCurve : Curve
{
  List<Curve> m_segments = new List<Curve>();
  List<double> m_t = new List<double>();

  public PolyCurve() { }
  public PolyCurve(PolyCurve other)
  {
    foreach (Curve c in other.m_segments) m_segments.Add(c.DuplicateCurve());
    m_t.AddRange(other.m_t);
  }

  public int SegmentCount { get { return m_segments.Count; } }

  public Curve SegmentCurve(int index)
  {
    return index < 0 || index >= m_segments.Count ? null : m_segments[index];
  }

  internal int SegmentIndex(double polycurveParameter)
  {
    int i = 0;
    while (i < m_segments.Count - 1 && polycurveParameter > m_t[i + 1]) i++;
    return i;
  }

  public bool RemoveNesting()
  {
    List<Curve> flat = new List<Curve>(Explode());
    if (flat.Count == m_segments.Count) return false;
    m_segments.Clear();
    m_t.Clear();
    foreach (Curve c in flat) Append(c);
    return true;
  }

  public Curve[] Explode()
  {
    List<Curve> r = new List<Curve>();
    foreach (Curve c in m_segments)
    {
      PolyCurve pc = c as PolyCurve;
      if (pc != null) r.AddRange(pc.Explode());
      else r.Add(c.DuplicateCurve());
    }
    return r.ToArray();
  }

  public bool Append(Curve curve)
  {
    if (curve == null || !curve.IsValid) return false;
    Curve c = curve.DuplicateCurve();
    Interval d = c.Domain;
    if (m_t.Count == 0) m_t.Add(d.T0);
    m_t.Add(m_t[m_t.Count - 1] + (d.T1 - d.T0));
    m_segments.Add(c);
    return true;
  }

  public bool Append(Line line)
  {
    return Append(new LineCurve(line));
  }

  public bool Append(Arc arc)
  {
    return Append(new ArcCurve(arc));
  }

  public override Interval Domain
  {
    get { return m_t.Count == 0 ? new Interval(0, 0) : new Interval(m_t[0], m_t[m_t.Count - 1]); }
    set
    {
      Interval old = Domain;
      double len = old.T1 - old.T0;
      if (len == 0.0) return;
      for (int i = 0; i < m_t.Count; i++)
        m_t[i] = value.T0 + (m_t[i] - old.T0) / len * (value.T1 - value.T0);
    }
  }

  public override bool IsValid
  {
    get
    {
      if (m_segments.Count == 0) return false;
      foreach (Curve c in m_segments)
        if (!c.IsValid) return false;
      return true;
    }
  }

  public override int Degree
  {
    get
    {
      int d = 1;
      foreach (Curve c in m_segments) d = Math.Max(d, c.Degree);
      return d;
    }
  }

  double SegmentParameter(int i, double t)
  {
    Interval d = m_segments[i].Domain;
    double len = m_t[i + 1] - m_t[i];
    double s = len == 0.0 ? 0.0 : (t - m_t[i]) / len;
    return d.T0 + s * (d.T1 - d.T0);
  }

  public override Point3d PointAt(double t)
  {
    if (m_segments.Count == 0) return Point3d.Unset;
    int i = SegmentIndex(t);
    return m_segments[i].PointAt(SegmentParameter(i, t));
  }

  internal override Vector3d FirstDerivative(double t)
  {
    if (m_segments.Count == 0) return new Vector3d(0, 0, 0);
    int i = SegmentIndex(t);
    Vector3d v = m_segments[i].FirstDerivative(SegmentParameter(i, t));
    Interval d = m_segments[i].Domain;
    double len = m_t[i + 1] - m_t[i];
    double f = len == 0.0 ? 1.0 : (d.T1 - d.T0) / len;
    return new Vector3d(v.X * f, v.Y * f, v.Z * f);
  }

  internal override double[] SpanParameters()
  {
    return m_t.ToArray();
  }

  public override bool TryGetPolyline(out Polyline polyline)
  {
    polyline = null;
    List<Point3d> pts = new List<Point3d>();
    foreach (Curve c in m_segments)
    {
      Polyline pl;
      if (!c.TryGetPolyline(out pl)) return false;
      int start = pts.Count == 0 ? 0 : 1;
      for (int i = start; i < pl.Count; i++) pts.Add(pl[i]);
    }
    polyline = new Polyline(pts);
    return pts.Count > 0;
  }

  public override bool Reverse()
  {
    foreach (Curve c in m_segments)
      if (!c.Reverse()) return false;
    m_segments.Reverse();
    List<double> t = new List<double>();
    for (int i = m_t.Count - 1; i >= 0; i--) t.Add(-m_t[i]);
    m_t = t;
    return true;
  }

  public override Curve Trim(double t0, double t1)
  {
    if (t0 == t1 || m_segments.Count == 0) return null;
    // This stub always swaps reversed parameters. RhinoCommon, for a closed curve, instead keeps
    // the part that runs across the seam.
    if (t1 < t0) { double x = t0; t0 = t1; t1 = x; }
    PolyCurve r = new PolyCurve();
    for (int i = 0; i < m_segments.Count; i++)
    {
      double a = Math.Max(t0, m_t[i]), b = Math.Min(t1, m_t[i + 1]);
      if (b <= a) continue;
      Curve piece = (a == m_t[i] && b == m_t[i + 1]) ? m_segments[i].DuplicateCurve() : m_segments[i].Trim(SegmentParameter(i, a), SegmentParameter(i, b));
      if (piece == null) return null;
      r.Append(piece);
    }
    if (r.m_segments.Count == 0) return null;
    r.Domain = new Interval(t0, t1);
    return r;
  }

  public override NurbsCurve ToNurbsCurve()
  {
    if (m_segments.Count == 1)
    {
      NurbsCurve n = m_segments[0].ToNurbsCurve();
      if (n != null) n.Domain = Domain;
      return n;
    }
    // With two or more segments this stub gives null, unlike RhinoCommon, which joins the segments
    // into one NURBS curve.
    return null;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (Curve c in m_segments) pts.AddRange(c.HeldPoints());
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    foreach (Curve c in m_segments)
      if (!c.TransformHeld(xform)) return false;
    return true;
  }

  internal override bool CanMorph
  {
    get
    {
      foreach (Curve c in m_segments)
        if (!c.CanMorph) return false;
      return true;
    }
  }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    if (!CanMorph) return false;
    foreach (Curve c in m_segments) c.MorphHeld(morph);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new PolyCurve(this);
  }
}
