// Plain stand-in of the host's API type Rhino.Geometry.Line (a finite segment From..To), written from the callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Line : IEquatable<Line>
{
  private Point3d m_from, m_to;

  public Line(Point3d from, Point3d to) { m_from = from; m_to = to; }
  public Line(Point3d start, Vector3d span) { m_from = start; m_to = start + span; }

  public Line(Point3d start, Vector3d direction, double length)
  {
    var d = direction;
    if (!d.Unitize()) d = Vector3d.ZAxis;
    m_from = start;
    m_to = start + d * length;
  }

  public Line(double x0, double y0, double z0, double x1, double y1, double z1)
  {
    m_from = new Point3d(x0, y0, z0);
    m_to = new Point3d(x1, y1, z1);
  }

  public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);

  public Point3d From { get => m_from; set => m_from = value; }
  public Point3d To { get => m_to; set => m_to = value; }
  public double FromX { get => m_from.X; }
  public double FromY { get => m_from.Y; }
  public double FromZ { get => m_from.Z; }
  public double ToX { get => m_to.X; }
  public double ToY { get => m_to.Y; }
  public double ToZ { get => m_to.Z; }

  public bool IsValid => m_from.IsValid && m_to.IsValid && m_from != m_to;

  public double Length
  {
    get => m_from.DistanceTo(m_to);
  }

  public Vector3d Direction => m_to - m_from;

  public Vector3d UnitTangent
  {
    get
    {
      var v = m_to - m_from;
      v.Unitize();
      return v;
    }
  }

  public BoundingBox BoundingBox => new BoundingBox(new[] { m_from, m_to });

  public Point3d PointAt(double t)
  {
    double s = 1.0 - t;
    return new Point3d(
      (m_from.X == m_to.X) ? m_from.X : s * m_from.X + t * m_to.X,
      (m_from.Y == m_to.Y) ? m_from.Y : s * m_from.Y + t * m_to.Y,
      (m_from.Z == m_to.Z) ? m_from.Z : s * m_from.Z + t * m_to.Z);
  }

  /// <summary>Parameter of the point on the infinite line nearest the test point.</summary>
  public double ClosestParameter(Point3d testPoint)
  {
    var d = m_to - m_from;
    double dd = d * d;
    if (dd <= 0.0) return 0.0;
    return ((testPoint - m_from) * d) / dd;
  }

  public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
  {
    double t = ClosestParameter(testPoint);
    if (limitToFiniteSegment) t = Math.Max(0.0, Math.Min(1.0, t));
    return PointAt(t);
  }

  public double DistanceTo(Point3d testPoint, bool limitToFiniteSegment)
  {
    return ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint);
  }

  public bool Transform(Transform xform)
  {
    m_from.Transform(xform);
    m_to.Transform(xform);
    return IsValid;
  }

  public void Flip()
  {
    var t = m_from; m_from = m_to; m_to = t;
  }

  /// <summary>Lengthens the line by the given amounts at its start and end.</summary>
  public bool Extend(double startLength, double endLength)
  {
    if (!IsValid) return false;
    var d = UnitTangent;
    var a = m_from - d * startLength;
    var b = m_to + d * endLength;
    m_from = a; m_to = b;
    return true;
  }

  public bool ExtendThroughBox(BoundingBox box) { return ExtendThroughBox(box, 0.0); }

  /// <summary>Makes the line span the box along its direction, plus the extra length at both ends.</summary>
  public bool ExtendThroughBox(BoundingBox box, double additionalLength)
  {
    if (!IsValid || !box.IsValid) return false;
    var corners = box.GetCorners();
    double t0 = double.MaxValue, t1 = double.MinValue;
    foreach (var c in corners)
    {
      double t = ClosestParameter(c);
      if (t < t0) t0 = t;
      if (t > t1) t1 = t;
    }
    var a = PointAt(t0);
    var b = PointAt(t1);
    var d = UnitTangent;
    m_from = a - d * additionalLength;
    m_to = b + d * additionalLength;
    return true;
  }

  /// <summary>Least-squares line through the points (along their largest spread), spanning their projections.</summary>
  public static bool TryFitLineToPoints(IEnumerable<Point3d> points, out Line fitLine)
  {
    fitLine = Unset;
    if (points == null) return false;
    var pts = new List<Point3d>(points);
    if (pts.Count < 2) return false;
    var r = Plane.FitPlaneToPoints(pts, out Plane plane);
    if (r == PlaneFitResult.Failure) return false;
    var line = new Line(plane.Origin, plane.Origin + plane.XAxis);
    double t0 = double.MaxValue, t1 = double.MinValue;
    foreach (var p in pts)
    {
      double t = line.ClosestParameter(p);
      if (t < t0) t0 = t;
      if (t > t1) t1 = t;
    }
    fitLine = new Line(line.PointAt(t0), line.PointAt(t1));
    return fitLine.IsValid;
  }

  public bool Equals(Line other) { return m_from == other.m_from && m_to == other.m_to; }
  public override bool Equals(object obj) { return obj is Line l && Equals(l); }
  public override int GetHashCode() { return m_from.GetHashCode() ^ (m_to.GetHashCode() * 397); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_from, m_to);
  }
}
