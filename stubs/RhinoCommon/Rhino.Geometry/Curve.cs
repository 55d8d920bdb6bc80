// Plain stand-in of the host's API type Rhino.Geometry.Curve, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>
/// Base of the curve classes. Subclasses evaluate (PointAt, first derivative) and hold their
/// data; the measuring questions (length, closest point, division) are answered here by plain
/// numeric work on that evaluation. Kernel operations return what a failed call returns.
/// </summary>
[Serializable]
public abstract class Curve : GeometryBase
{
  protected Curve() { }

  public abstract Interval Domain { get; set; }
  public abstract Point3d PointAt(double t);
  public virtual int Degree { get { return 1; } }
  public virtual int SpanCount { get { return SpanParameters().Length - 1; } }

  /// <summary>First derivative; subclasses with exact derivatives override.</summary>
  internal virtual Vector3d FirstDerivative(double t)
  {
    Interval d = Domain;
    double h = Math.Max(Math.Abs(d.T1 - d.T0), 1.0) * 1e-6;
    double a = Math.Max(Math.Min(d.T0, d.T1), t - h);
    double b = Math.Min(Math.Max(d.T0, d.T1), t + h);
    if (b <= a) return new Vector3d(0, 0, 0);
    Vector3d v = GeoMath.Sub(PointAt(b), PointAt(a));
    return new Vector3d(v.X / (b - a), v.Y / (b - a), v.Z / (b - a));
  }

  /// <summary>Parameters of the span ends (domain ends and inner breaks).</summary>
  internal virtual double[] SpanParameters()
  {
    return new double[] { Domain.T0, Domain.T1 };
  }

  public Point3d PointAtStart { get { return PointAt(Domain.T0); } }
  public Point3d PointAtEnd { get { return PointAt(Domain.T1); } }

  public virtual Vector3d TangentAt(double t)
  {
    return GeoMath.Unit(FirstDerivative(t));
  }

  public Vector3d TangentAtStart { get { return TangentAt(Domain.T0); } }
  public Vector3d TangentAtEnd { get { return TangentAt(Domain.T1); } }

  public Vector3d[] DerivativeAt(double t, int derivativeCount)
  {
    if (derivativeCount < 0) return null;
    Vector3d[] r = new Vector3d[derivativeCount + 1];
    Point3d p = PointAt(t);
    r[0] = new Vector3d(p.X, p.Y, p.Z);
    if (derivativeCount >= 1) r[1] = FirstDerivative(t);
    if (derivativeCount >= 2)
    {
      Interval d = Domain;
      double h = Math.Max(Math.Abs(d.T1 - d.T0), 1.0) * 1e-5;
      double a = Math.Max(d.Min, t - h), b = Math.Min(d.Max, t + h);
      Vector3d da = FirstDerivative(a), db = FirstDerivative(b);
      r[2] = b > a ? new Vector3d((db.X - da.X) / (b - a), (db.Y - da.Y) / (b - a), (db.Z - da.Z) / (b - a)) : new Vector3d(0, 0, 0);
    }
    for (int i = 3; i <= derivativeCount; i++) r[i] = new Vector3d(0, 0, 0);
    return r;
  }

  /// <summary>Derivatives taken from one side of t (the ends are evaluated inside the domain).</summary>
  public Vector3d[] DerivativeAt(double t, int derivativeCount, CurveEvaluationSide side)
  {
    Interval d = Domain;
    double h = Math.Max(Math.Abs(d.Length), 1.0) * 1e-9;
    if (side == CurveEvaluationSide.Below && t > d.Min) t = Math.Max(d.Min, t - h);
    else if (side == CurveEvaluationSide.Above && t < d.Max) t = Math.Min(d.Max, t + h);
    return DerivativeAt(t, derivativeCount);
  }

  public virtual Vector3d CurvatureAt(double t)
  {
    Vector3d[] d = DerivativeAt(t, 2);
    Vector3d d1 = d[1], d2 = d[2];
    double l2 = GeoMath.Dot(d1, d1);
    if (l2 <= 0.0) return new Vector3d(0, 0, 0);
    Vector3d T = GeoMath.Unit(d1);
    double a = GeoMath.Dot(d2, T);
    Vector3d k = new Vector3d(d2.X - a * T.X, d2.Y - a * T.Y, d2.Z - a * T.Z);
    return new Vector3d(k.X / l2, k.Y / l2, k.Z / l2);
  }

  public bool FrameAt(double t, out Plane plane)
  {
    plane = Plane.Unset;
    Vector3d x = TangentAt(t);
    if (GeoMath.Len(x) <= 0.0) return false;
    Vector3d k = CurvatureAt(t);
    Vector3d y;
    if (GeoMath.Len(k) > GeoMath.Zero) y = GeoMath.Unit(k);
    else
    {
      Vector3d z0 = Math.Abs(x.Z) < 0.9 ? new Vector3d(0, 0, 1) : new Vector3d(1, 0, 0);
      y = GeoMath.Unit(GeoMath.Cross(z0, x));
    }
    plane = new Plane(PointAt(t), x, y);
    return true;
  }

  internal bool PerpendicularFrameAt(double t, out Plane plane)
  {
    plane = Plane.Unset;
    Plane f;
    if (!FrameAt(t, out f)) return false;
    plane = new Plane(f.Origin, f.YAxis, f.ZAxis);
    return true;
  }

  public Plane[] GetPerpendicularFrames(IEnumerable<double> parameters)
  {
    List<Plane> planes = new List<Plane>();
    foreach (double t in parameters)
    {
      Plane p;
      if (!PerpendicularFrameAt(t, out p)) return null;
      planes.Add(p);
    }
    return planes.ToArray();
  }

  public virtual bool IsClosed
  {
    get { return GeoMath.Dist(PointAtStart, PointAtEnd) <= GeoMath.Zero * Math.Max(1.0, GetBoundingBox(false).Diagonal.Length); }
  }

  public virtual bool IsPeriodic { get { return false; } }

  public virtual bool IsLinear()
  {
    return IsLinear(1e-8);
  }

  public virtual bool IsLinear(double tolerance)
  {
    Point3d a = PointAtStart, b = PointAtEnd;
    if (GeoMath.Dist(a, b) <= tolerance) return false;
    foreach (Point3d p in Samples(64))
    {
      double s = GeoMath.SegmentParameter(a, b, p);
      if (GeoMath.Dist(p, GeoMath.Lerp(a, b, s)) > tolerance) return false;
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
    List<Point3d> pts = new List<Point3d>(HeldPoints());
    if (pts.Count < 2) return false;
    Point3d o = pts[0];
    Vector3d x = new Vector3d(0, 0, 0);
    foreach (Point3d p in pts)
      if (GeoMath.Dist(p, o) > GeoMath.Len(x)) x = GeoMath.Sub(p, o);
    if (GeoMath.Len(x) <= tolerance) return false;
    Vector3d n = new Vector3d(0, 0, 0);
    foreach (Point3d p in pts)
    {
      Vector3d c = GeoMath.Cross(x, GeoMath.Sub(p, o));
      if (GeoMath.Len(c) > GeoMath.Len(n)) n = c;
    }
    if (GeoMath.Len(n) <= GeoMath.Zero)
    {
      Vector3d z0 = Math.Abs(GeoMath.Unit(x).Z) < 0.9 ? new Vector3d(0, 0, 1) : new Vector3d(1, 0, 0);
      n = GeoMath.Cross(x, GeoMath.Cross(z0, x));
    }
    n = GeoMath.Unit(n);
    foreach (Point3d p in pts)
      if (Math.Abs(GeoMath.Dot(GeoMath.Sub(p, o), n)) > tolerance) return false;
    Vector3d y = GeoMath.Cross(n, x);
    plane = new Plane(o, x, y);
    return true;
  }

  public bool IsPolyline()
  {
    Polyline pl;
    return TryGetPolyline(out pl);
  }

  public bool IsArc()
  {
    Arc a;
    return TryGetArc(out a);
  }

  public bool IsCircle()
  {
    Circle c;
    return TryGetCircle(out c);
  }

  /// <summary>Only circles are known here to be ellipses.</summary>
  public bool IsEllipse()
  {
    return IsCircle();
  }

  public virtual bool TryGetPolyline(out Polyline polyline)
  {
    polyline = null;
    return false;
  }

  public bool TryGetArc(out Arc arc)
  {
    return TryGetArc(out arc, 1e-8);
  }

  public virtual bool TryGetArc(out Arc arc, double tolerance)
  {
    arc = Arc.Unset;
    return false;
  }

  internal bool TryGetCircle(out Circle circle)
  {
    return TryGetCircle(out circle, 1e-8);
  }

  internal virtual bool TryGetCircle(out Circle circle, double tolerance)
  {
    circle = Circle.Unset;
    Arc a;
    if (!TryGetArc(out a, tolerance) || !a.IsCircle) return false;
    circle = new Circle(a.Plane, a.Radius);
    return true;
  }

  /// <summary>Evenly spaced parameter samples including both ends.</summary>
  internal IEnumerable<Point3d> Samples(int perSpan)
  {
    double[] s = SpanParameters();
    for (int i = 0; i < s.Length - 1; i++)
      for (int j = 0; j < perSpan; j++)
        yield return PointAt(s[i] + (s[i + 1] - s[i]) * j / perSpan);
    yield return PointAt(s[s.Length - 1]);
  }

  static readonly double[] GaussX = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
  static readonly double[] GaussW = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };

  /// <summary>Length between two parameters by Gauss quadrature on the spans.</summary>
  internal virtual double LengthBetween(double t0, double t1)
  {
    if (t1 < t0) { double x = t0; t0 = t1; t1 = x; }
    List<double> cuts = new List<double> { t0 };
    foreach (double s in SpanParameters())
      if (s > t0 && s < t1) cuts.Add(s);
    cuts.Add(t1);
    double sum = 0.0;
    for (int i = 0; i < cuts.Count - 1; i++)
    {
      const int n = 16;
      double h = (cuts[i + 1] - cuts[i]) / n;
      for (int k = 0; k < n; k++)
      {
        double a = cuts[i] + k * h, m = a + 0.5 * h;
        for (int g = 0; g < GaussX.Length; g++)
          sum += GaussW[g] * 0.5 * h * GeoMath.Len(FirstDerivative(m + 0.5 * h * GaussX[g]));
      }
    }
    return sum;
  }

  public double GetLength()
  {
    return LengthBetween(Domain.T0, Domain.T1);
  }

  public double GetLength(Interval subdomain)
  {
    return LengthBetween(subdomain.T0, subdomain.T1);
  }

  public double GetLength(double fractionalTolerance, Interval subdomain)
  {
    return GetLength(subdomain);
  }

  /// <summary>Parameter at a given arc length from the start (bisection on the length).</summary>
  internal double ParameterAtLength(double length)
  {
    return new LengthTable(this).ParameterAt(length);
  }

  /// <summary>
  /// Cumulative arc length at fine steps of the domain, so that many lengths can be turned into
  /// parameters without measuring the whole curve again (each is refined by Newton's method).
  /// </summary>
  internal sealed class LengthTable
  {
    readonly Curve m_curve;
    readonly List<double> m_t = new List<double>();
    readonly List<double> m_s = new List<double>();

    public LengthTable(Curve curve)
    {
      m_curve = curve;
      double[] spans = curve.SpanParameters();
      m_t.Add(spans[0]);
      m_s.Add(0.0);
      for (int i = 0; i < spans.Length - 1; i++)
      {
        const int n = 8;
        for (int k = 1; k <= n; k++)
        {
          double a = m_t[m_t.Count - 1], b = spans[i] + (spans[i + 1] - spans[i]) * k / n;
          m_s.Add(m_s[m_s.Count - 1] + curve.LengthBetween(a, b));
          m_t.Add(b);
        }
      }
    }

    public double Total { get { return m_s[m_s.Count - 1]; } }

    public double ParameterAt(double length)
    {
      if (length <= 0.0) return m_t[0];
      if (length >= Total) return m_t[m_t.Count - 1];
      int k = m_s.BinarySearch(length);
      if (k >= 0) return m_t[k];
      k = ~k - 1;
      double t0 = m_t[k], t1 = m_t[k + 1], s0 = m_s[k], s1 = m_s[k + 1];
      double t = s1 > s0 ? t0 + (length - s0) / (s1 - s0) * (t1 - t0) : t0;
      for (int i = 0; i < 8; i++)
      {
        double f = s0 + m_curve.LengthBetween(t0, t) - length;
        double speed = GeoMath.Len(m_curve.FirstDerivative(t));
        if (speed <= 0.0) break;
        double next = Math.Max(t0, Math.Min(t1, t - f / speed));
        if (Math.Abs(next - t) <= 1e-15 * Math.Max(1.0, Math.Abs(t))) { t = next; break; }
        t = next;
      }
      return t;
    }
  }

  public bool LengthParameter(double segmentLength, out double t)
  {
    t = Domain.T0;
    if (segmentLength < 0.0 || segmentLength > GetLength() * (1 + 1e-9)) return false;
    t = ParameterAtLength(segmentLength);
    return true;
  }

  public bool NormalizedLengthParameter(double s, out double t)
  {
    t = Domain.T0;
    if (s < 0.0 || s > 1.0) return false;
    t = ParameterAtLength(s * GetLength());
    return true;
  }

  public Point3d PointAtNormalizedLength(double length)
  {
    double t;
    if (!NormalizedLengthParameter(length, out t)) return Point3d.Unset;
    return PointAt(t);
  }

  public virtual bool ClosestPoint(Point3d testPoint, out double t)
  {
    double[] s = SpanParameters();
    const int n = 64;
    double best = double.MaxValue;
    t = Domain.T0;
    double bestA = t, bestB = t;
    for (int i = 0; i < s.Length - 1; i++)
      for (int j = 0; j <= n; j++)
      {
        double u = s[i] + (s[i + 1] - s[i]) * j / n;
        double dist = GeoMath.Dist(PointAt(u), testPoint);
        if (dist < best)
        {
          best = dist; t = u;
          bestA = Math.Max(s[i], u - (s[i + 1] - s[i]) / n);
          bestB = Math.Min(s[i + 1], u + (s[i + 1] - s[i]) / n);
        }
      }
    double lo = bestA, hi = bestB;
    for (int k = 0; k < 80; k++)
    {
      double m1 = lo + (hi - lo) / 3.0, m2 = hi - (hi - lo) / 3.0;
      if (GeoMath.Dist(PointAt(m1), testPoint) < GeoMath.Dist(PointAt(m2), testPoint)) hi = m2; else lo = m1;
    }
    double tt = 0.5 * (lo + hi);
    if (GeoMath.Dist(PointAt(tt), testPoint) < best) t = tt;
    return true;
  }

  /// <summary>The closest pair of points between this curve and another (sampled, then refined by alternating projection).</summary>
  public bool ClosestPoints(Curve otherCurve, out Point3d pointOnThisCurve, out Point3d pointOnOtherCurve)
  {
    pointOnThisCurve = pointOnOtherCurve = Point3d.Unset;
    if (otherCurve == null) return false;
    double best = double.MaxValue;
    foreach (Point3d p in Samples(32))
    {
      double t;
      if (!otherCurve.ClosestPoint(p, out t)) continue;
      Point3d q = otherCurve.PointAt(t);
      if (GeoMath.Dist(p, q) < best) { best = GeoMath.Dist(p, q); pointOnThisCurve = p; pointOnOtherCurve = q; }
    }
    if (best == double.MaxValue) return false;
    for (int i = 0; i < 50; i++)
    {
      double s, t;
      ClosestPoint(pointOnOtherCurve, out s);
      Point3d p = PointAt(s);
      otherCurve.ClosestPoint(p, out t);
      Point3d q = otherCurve.PointAt(t);
      if (GeoMath.Dist(p, q) >= best - 1e-15) break;
      best = GeoMath.Dist(p, q);
      pointOnThisCurve = p;
      pointOnOtherCurve = q;
    }
    return true;
  }

  /// <summary>
  /// The closest pair between this curve and the nearest of the objects (points, point clouds,
  /// curves and meshes are measured; other kinds need the host's kernel and are skipped).
  /// </summary>
  public bool ClosestPoints(IEnumerable<GeometryBase> geometry, out Point3d pointOnCurve, out Point3d pointOnObject, out int whichGeometry)
  {
    pointOnCurve = pointOnObject = Point3d.Unset;
    whichGeometry = -1;
    double best = double.MaxValue;
    int index = -1;
    foreach (GeometryBase g in geometry)
    {
      index++;
      Point3d a = Point3d.Unset, b = Point3d.Unset;
      if (g is Point || g is PointCloud)
      {
        IEnumerable<Point3d> pts = g is Point ? new Point3d[] { ((Point)g).Location } : (IEnumerable<Point3d>)((PointCloud)g).GetPoints();
        double d0 = double.MaxValue;
        foreach (Point3d p in pts)
        {
          double t;
          ClosestPoint(p, out t);
          Point3d c = PointAt(t);
          if (GeoMath.Dist(c, p) < d0) { d0 = GeoMath.Dist(c, p); a = c; b = p; }
        }
      }
      else if (g is Curve)
      {
        if (!ClosestPoints((Curve)g, out a, out b)) continue;
      }
      else if (g is Mesh)
      {
        Mesh m = (Mesh)g;
        double d0 = double.MaxValue;
        foreach (Point3d p in Samples(32))
        {
          Point3d q = m.ClosestPoint(p);
          if (GeoMath.Dist(p, q) < d0) { d0 = GeoMath.Dist(p, q); a = p; b = q; }
        }
      }
      else continue;
      if (!a.IsValid || !b.IsValid) continue;
      double d = GeoMath.Dist(a, b);
      if (d < best) { best = d; pointOnCurve = a; pointOnObject = b; whichGeometry = index; }
    }
    return whichGeometry >= 0;
  }

  public double[] DivideByCount(int segmentCount, bool includeEnds)
  {
    if (segmentCount < 1) return null;
    LengthTable table = new LengthTable(this);
    double total = table.Total;
    List<double> r = new List<double>();
    int first = includeEnds ? 0 : 1;
    int last = includeEnds ? segmentCount : segmentCount - 1;
    if (!includeEnds && IsClosed) last = segmentCount - 1;
    if (includeEnds && IsClosed) last = segmentCount - 1;
    for (int i = first; i <= last; i++)
      r.Add(table.ParameterAt(total * i / segmentCount));
    return r.ToArray();
  }

  public double[] DivideByLength(double segmentLength, bool includeEnds)
  {
    if (segmentLength <= 0.0) return null;
    LengthTable table = new LengthTable(this);
    double total = table.Total;
    if (segmentLength > total) return null;
    List<double> r = new List<double>();
    if (includeEnds) r.Add(Domain.T0);
    for (double s = segmentLength; s < total - 1e-12 * Math.Max(1.0, total); s += segmentLength)
      r.Add(table.ParameterAt(s));
    if (includeEnds && !IsClosed && Math.Abs(total % segmentLength) < 1e-9 * Math.Max(1.0, total)) r.Add(Domain.T1);
    return r.ToArray();
  }

  public double[] DivideByLength(double segmentLength, bool includeEnds, out Point3d[] points)
  {
    double[] t = DivideByLength(segmentLength, includeEnds);
    points = null;
    if (t == null) return null;
    points = new Point3d[t.Length];
    for (int i = 0; i < t.Length; i++) points[i] = PointAt(t[i]);
    return t;
  }

  public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
  {
    t = Domain.T1;
    double[] s = SpanParameters();
    for (int i = 1; i < s.Length - 1; i++)
    {
      if (s[i] <= t0 || s[i] >= t1) continue;
      Vector3d a = TangentAt(s[i] - 1e-9 * Math.Max(1.0, Math.Abs(s[i]))), b = TangentAt(s[i] + 1e-9 * Math.Max(1.0, Math.Abs(s[i])));
      if (GeoMath.Dot(a, b) < 1.0 - 1e-9)
      {
        t = s[i];
        return true;
      }
    }
    return false;
  }

  public Interval SpanDomain(int spanIndex)
  {
    double[] s = SpanParameters();
    if (spanIndex < 0 || spanIndex >= s.Length - 1) return Interval.Unset;
    return new Interval(s[spanIndex], s[spanIndex + 1]);
  }

  public virtual bool Reverse()
  {
    return false;
  }

  public virtual Curve Trim(double t0, double t1)
  {
    return null;
  }

  public Curve Trim(Interval domain)
  {
    return Trim(domain.T0, domain.T1);
  }

  public Curve[] Split(double t)
  {
    Interval d = Domain;
    if (t <= d.Min || t >= d.Max) return null;
    Curve a = Trim(d.T0, t), b = Trim(t, d.T1);
    if (a == null || b == null) return null;
    return new Curve[] { a, b };
  }

  public Curve DuplicateCurve()
  {
    return (Curve)Duplicate();
  }

  public virtual NurbsCurve ToNurbsCurve()
  {
    return null;
  }

  public virtual bool ChangeClosedCurveSeam(double t)
  {
    return false;
  }

  /// <summary>Point containment against the sampled outline in the plane (even-odd rule).</summary>
  public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
  {
    if (!IsClosed) return PointContainment.Unset;
    List<double[]> poly = new List<double[]>();
    foreach (Point3d p in Samples(64))
    {
      Vector3d d = GeoMath.Sub(p, plane.Origin);
      poly.Add(new double[] { GeoMath.Dot(d, plane.XAxis), GeoMath.Dot(d, plane.YAxis) });
    }
    Vector3d q = GeoMath.Sub(testPoint, plane.Origin);
    double qx = GeoMath.Dot(q, plane.XAxis), qy = GeoMath.Dot(q, plane.YAxis);
    bool inside = false;
    for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
    {
      double[] a = poly[i], b = poly[j];
      Point3d pa = new Point3d(a[0], a[1], 0), pb = new Point3d(b[0], b[1], 0), pq = new Point3d(qx, qy, 0);
      double s = GeoMath.SegmentParameter(pa, pb, pq);
      if (GeoMath.Dist(GeoMath.Lerp(pa, pb, s), pq) <= tolerance) return PointContainment.Coincident;
      if ((a[1] > qy) != (b[1] > qy) && qx < (b[0] - a[0]) * (qy - a[1]) / (b[1] - a[1]) + a[0])
        inside = !inside;
    }
    return inside ? PointContainment.Inside : PointContainment.Outside;
  }

  public PointContainment Contains(Point3d testPoint, Plane plane)
  {
    return Contains(testPoint, plane, 1e-8);
  }

  public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio, double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
  {
    Polyline pl;
    if (!TryGetPolyline(out pl)) pl = new Polyline(Samples(Math.Max(8, mainSegmentCount)));
    return new PolylineCurve(pl);
  }

  /// <summary>
  /// The curve lengthened at its ends: arcs along their circle (Arc style), lines and polylines
  /// along their end segments, other curves by tangent lines (Line style). Smooth extension of
  /// freeform curves needs the host's kernel and fails (null).
  /// </summary>
  public Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
  {
    if (length <= 0.0 || side == CurveEnd.None || !IsValid) return null;
    bool atStart = side == CurveEnd.Start || side == CurveEnd.Both;
    bool atEnd = side == CurveEnd.End || side == CurveEnd.Both;
    ArcCurve arc = this as ArcCurve;
    if (arc != null && style == CurveExtensionStyle.Arc)
      return arc.ExtendedBy(atStart ? length : 0.0, atEnd ? length : 0.0);
    Polyline pl;
    if (TryGetPolyline(out pl) && pl.Count >= 2)
    {
      List<Point3d> pts = new List<Point3d>(pl);
      int n = pts.Count - 1;
      if (atStart) pts[0] = pts[0] + GeoMath.Unit(GeoMath.Sub(pts[0], pts[1])) * length;
      if (atEnd) pts[n] = pts[n] + GeoMath.Unit(GeoMath.Sub(pts[n], pts[n - 1])) * length;
      if (pts.Count == 2) return new LineCurve(pts[0], pts[1]);
      return new PolylineCurve(pts);
    }
    if (style != CurveExtensionStyle.Line) return null;
    PolyCurve pc = new PolyCurve();
    Point3d a = PointAtStart, b = PointAtEnd;
    if (atStart) pc.Append(new LineCurve(a - TangentAtStart * length, a));
    pc.Append(this);
    if (atEnd) pc.Append(new LineCurve(b, b + TangentAtEnd * length));
    return pc;
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle) { return null; }
  public Curve[] OffsetOnSurface(BrepFace face, double distance, double fittingTolerance) { return null; }
  public Curve Simplify(CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians) { return null; }
  public NurbsCurve Rebuild(int pointCount, int degree, bool preserveTangents) { return null; }
  public Curve Fit(int degree, double fitTolerance, double angleTolerance) { return null; }
  public static Curve[] PullToBrepFace(Curve curve, BrepFace face, double tolerance) { return new Curve[0]; }
  public static Curve[] ProjectToBrep(Curve curve, Brep brep, Vector3d direction, double tolerance) { return new Curve[0]; }
  public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves) { return new Curve[0]; }
  public static Curve[] CreateBooleanIntersection(Curve curveA, Curve curveB) { return new Curve[0]; }
  public static Curve[] CreateBooleanDifference(Curve curveA, Curve curveB) { return new Curve[0]; }
  public static Curve CreateBlendCurve(Curve curveA, Curve curveB, BlendContinuity continuity, double bulgeA, double bulgeB) { return null; }

  public static bool GetFilletPoints(Curve curve0, Curve curve1, double radius, double t0Base, double t1Base, out double t0, out double t1, out Plane filletPlane)
  {
    t0 = t1 = 0.0;
    filletPlane = Plane.Unset;
    return false;
  }

  public static bool GetDistancesBetweenCurves(Curve curveA, Curve curveB, double tolerance, out double maxDistance, out double maxDistanceParameterA, out double maxDistanceParameterB, out double minDistance, out double minDistanceParameterA, out double minDistanceParameterB)
  {
    maxDistance = maxDistanceParameterA = maxDistanceParameterB = 0.0;
    minDistance = minDistanceParameterA = minDistanceParameterB = 0.0;
    return false;
  }

  public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree)
  {
    return CreateInterpolatedCurve(points, degree, CurveKnotStyle.Uniform);
  }

  /// <summary>
  /// The open curve through the points (global interpolation: parameters by the knot style,
  /// knots by averaging, control points from the linear system). Periodic styles and end
  /// tangents are left to the host's kernel and fail.
  /// </summary>
  public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree, CurveKnotStyle knots)
  {
    if (points == null || degree < 1) return null;
    if (knots != CurveKnotStyle.Uniform && knots != CurveKnotStyle.Chord && knots != CurveKnotStyle.SqrtChord) return null;
    List<Point3d> q = new List<Point3d>();
    foreach (Point3d p in points)
      if (q.Count == 0 || GeoMath.Dist(q[q.Count - 1], p) > 0.0) q.Add(p);
    int n = q.Count - 1;
    if (n < 1) return null;
    if (degree > n) degree = n;
    if (degree == 1) return new PolylineCurve(q);
    double[] ub = new double[n + 1];
    for (int k = 1; k <= n; k++)
    {
      double d = GeoMath.Dist(q[k], q[k - 1]);
      ub[k] = ub[k - 1] + (knots == CurveKnotStyle.Uniform ? 1.0 : knots == CurveKnotStyle.Chord ? d : Math.Sqrt(d));
    }
    double total = ub[n];
    for (int k = 0; k <= n; k++) ub[k] /= total;
    ub[n] = 1.0;
    int pd = degree;
    List<double> full = new List<double>();
    for (int i = 0; i <= pd; i++) full.Add(0.0);
    for (int j = 1; j <= n - pd; j++)
    {
      double sum = 0.0;
      for (int i = j; i <= j + pd - 1; i++) sum += ub[i];
      full.Add(sum / pd);
    }
    for (int i = 0; i <= pd; i++) full.Add(1.0);
    NurbsCurve c = new NurbsCurve(3, false, pd + 1, n + 1);
    for (int i = 0; i < c.Knots.Count; i++) c.Knots[i] = full[i + 1];
    // Basis matrix rows: the basis functions at each parameter, by evaluating with unit points.
    double[,] a = new double[n + 1, n + 1];
    for (int i = 0; i <= n; i++)
    {
      for (int j = 0; j <= n; j++) c.Points[j] = new ControlPoint(j == i ? 1.0 : 0.0, 0, 0);
      for (int k = 0; k <= n; k++) a[k, i] = c.PointAt(ub[k]).X;
    }
    double[,] rhs = new double[n + 1, 3];
    for (int k = 0; k <= n; k++) { rhs[k, 0] = q[k].X; rhs[k, 1] = q[k].Y; rhs[k, 2] = q[k].Z; }
    if (!Solve(a, rhs, n + 1)) return null;
    for (int j = 0; j <= n; j++) c.Points[j] = new ControlPoint(rhs[j, 0], rhs[j, 1], rhs[j, 2]);
    return c;
  }

  public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree, CurveKnotStyle knots, Vector3d startTangent, Vector3d endTangent)
  {
    if (startTangent.IsValid || endTangent.IsValid) return null;
    return CreateInterpolatedCurve(points, degree, knots);
  }

  /// <summary>Gaussian elimination with partial pivoting; the solution replaces rhs.</summary>
  static bool Solve(double[,] a, double[,] rhs, int n)
  {
    int m = rhs.GetLength(1);
    for (int col = 0; col < n; col++)
    {
      int piv = col;
      for (int r = col + 1; r < n; r++)
        if (Math.Abs(a[r, col]) > Math.Abs(a[piv, col])) piv = r;
      if (Math.Abs(a[piv, col]) < 1e-14) return false;
      if (piv != col)
      {
        for (int k = 0; k < n; k++) { double t = a[col, k]; a[col, k] = a[piv, k]; a[piv, k] = t; }
        for (int k = 0; k < m; k++) { double t = rhs[col, k]; rhs[col, k] = rhs[piv, k]; rhs[piv, k] = t; }
      }
      for (int r = 0; r < n; r++)
      {
        if (r == col || a[r, col] == 0.0) continue;
        double f = a[r, col] / a[col, col];
        for (int k = col; k < n; k++) a[r, k] -= f * a[col, k];
        for (int k = 0; k < m; k++) rhs[r, k] -= f * rhs[col, k];
      }
    }
    for (int r = 0; r < n; r++)
      for (int k = 0; k < m; k++) rhs[r, k] /= a[r, r];
    return true;
  }

  /// <summary>A degree-d curve through the given control points (open, uniform, clamped).</summary>
  public static Curve CreateControlPointCurve(IEnumerable<Point3d> points, int degree)
  {
    List<Point3d> pts = new List<Point3d>(points);
    if (pts.Count < 2) return null;
    if (pts.Count == 2) return new LineCurve(pts[0], pts[1]);
    if (degree == 1) return new PolylineCurve(pts);
    return NurbsCurve.Create(false, degree, pts);
  }

  /// <summary>
  /// Joins curves whose ends meet within the tolerance into poly curves (plain end matching;
  /// curves are reversed as needed).
  /// </summary>
  public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance, bool preserveDirection)
  {
    List<Curve> open = new List<Curve>();
    if (inputCurves == null) return new Curve[0];
    foreach (Curve c in inputCurves)
      if (c != null) open.Add(c.DuplicateCurve());
    if (joinTolerance <= 0.0) joinTolerance = 1e-8;
    List<Curve> result = new List<Curve>();
    while (open.Count > 0)
    {
      List<Curve> chain = new List<Curve> { open[0] };
      open.RemoveAt(0);
      bool grown = true;
      while (grown && !(chain.Count > 1 && GeoMath.Dist(chain[0].PointAtStart, chain[chain.Count - 1].PointAtEnd) <= joinTolerance))
      {
        grown = false;
        Point3d head = chain[0].PointAtStart, tail = chain[chain.Count - 1].PointAtEnd;
        for (int i = 0; i < open.Count; i++)
        {
          Curve c = open[i];
          if (GeoMath.Dist(c.PointAtStart, tail) <= joinTolerance) { chain.Add(c); }
          else if (!preserveDirection && GeoMath.Dist(c.PointAtEnd, tail) <= joinTolerance && c.Reverse()) { chain.Add(c); }
          else if (GeoMath.Dist(c.PointAtEnd, head) <= joinTolerance) { chain.Insert(0, c); }
          else if (!preserveDirection && GeoMath.Dist(c.PointAtStart, head) <= joinTolerance && c.Reverse()) { chain.Insert(0, c); }
          else continue;
          open.RemoveAt(i);
          grown = true;
          break;
        }
      }
      if (chain.Count == 1) { result.Add(chain[0]); continue; }
      PolyCurve pc = new PolyCurve();
      foreach (Curve c in chain) pc.Append(c);
      result.Add(pc);
    }
    return result.ToArray();
  }

  public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
  {
    return JoinCurves(inputCurves, joinTolerance, false);
  }

  public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves)
  {
    return JoinCurves(inputCurves, 1e-8, false);
  }
}
