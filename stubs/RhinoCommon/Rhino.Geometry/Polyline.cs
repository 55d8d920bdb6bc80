// Plain stand-in of the host's API type Rhino.Geometry.Polyline (an ordered list of points joined by segments), written from the callers.
using System;
using System.Collections.Generic;
using Rhino.Collections;

namespace Rhino.Geometry;

public class Polyline : Point3dList
{
  public Polyline() { }
  public Polyline(int initialCapacity) : base(initialCapacity) { }
  public Polyline(IEnumerable<Point3d> collection) : base(collection) { }

  /// <summary>At least two points and at least one segment of non-zero length.</summary>
  public bool IsValid
  {
    get
    {
      if (Count < 2) return false;
      for (int i = 0; i < Count; i++)
        if (!this[i].IsValid) return false;
      for (int i = 1; i < Count; i++)
        if (this[i] != this[i - 1]) return true;
      return false;
    }
  }

  /// <summary>Closed when it has at least four points (three segments) and ends where it starts.</summary>
  public bool IsClosed => Count >= 4 && this[0] == this[Count - 1];

  public int SegmentCount => Math.Max(0, Count - 1);

  public double Length
  {
    get
    {
      double len = 0.0;
      for (int i = 1; i < Count; i++)
        len += this[i - 1].DistanceTo(this[i]);
      return len;
    }
  }

  public Polyline Duplicate() { return new Polyline(this); }

  public Line[] GetSegments()
  {
    if (Count < 2) return null;
    var rc = new Line[Count - 1];
    for (int i = 1; i < Count; i++)
      rc[i - 1] = new Line(this[i - 1], this[i]);
    return rc;
  }

  /// <summary>Point at a parameter: the integer part picks the segment, the fraction runs along it.</summary>
  public Point3d PointAt(double t)
  {
    if (Count == 0) return Point3d.Unset;
    if (Count == 1) return this[0];
    int i = (int)Math.Floor(t);
    if (i < 0) i = 0;
    if (i > Count - 2) i = Count - 2;
    return new Line(this[i], this[i + 1]).PointAt(t - i);
  }

  public Vector3d TangentAt(double t)
  {
    if (Count < 2) return Vector3d.Zero;
    int i = (int)Math.Floor(t);
    if (i < 0) i = 0;
    if (i > Count - 2) i = Count - 2;
    return new Line(this[i], this[i + 1]).UnitTangent;
  }

  public double ClosestParameter(Point3d testPoint)
  {
    if (Count == 0) return -1.0;
    if (Count == 1) return 0.0;
    double best = double.MaxValue, rc = 0.0;
    for (int i = 0; i < Count - 1; i++)
    {
      var seg = new Line(this[i], this[i + 1]);
      double t = seg.ClosestParameter(testPoint);
      if (t < 0.0) t = 0.0;
      if (t > 1.0) t = 1.0;
      double d = seg.PointAt(t).DistanceTo(testPoint);
      if (d < best) { best = d; rc = i + t; }
    }
    return rc;
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    return PointAt(ClosestParameter(testPoint));
  }

  /// <summary>Average of the vertices (the closing point counted once).</summary>
  public Point3d CenterPoint()
  {
    int n = IsClosed ? Count - 1 : Count;
    if (n <= 0) return Point3d.Unset;
    double x = 0, y = 0, z = 0;
    for (int i = 0; i < n; i++) { x += this[i].X; y += this[i].Y; z += this[i].Z; }
    return new Point3d(x / n, y / n, z / n);
  }

  /// <summary>Removes vertices that make segments no longer than the distance; answers how many were removed.</summary>
  public int DeleteShortSegments(double tolerance)
  {
    if (Count < 2) return 0;
    int removed = 0;
    for (int i = Count - 1; i > 0 && Count > 2; i--)
    {
      if (this[i].DistanceTo(this[i - 1]) <= tolerance)
      {
        // keep the end points of the polyline
        RemoveAt(i == Count - 1 ? i - 1 : i);
        removed++;
      }
    }
    return removed;
  }

  /// <summary>Removes interior vertices that lie within the tolerance of the segment through their neighbours.</summary>
  public int ReduceSegments(double tolerance)
  {
    int removed = 0;
    bool changed = true;
    while (changed && Count > 2)
    {
      changed = false;
      for (int i = 1; i < Count - 1; i++)
      {
        var seg = new Line(this[i - 1], this[i + 1]);
        if (seg.DistanceTo(this[i], true) <= tolerance)
        {
          RemoveAt(i);
          removed++;
          changed = true;
          break;
        }
      }
    }
    return removed;
  }

  /// <summary>Moves each interior vertex the given fraction towards the average of its neighbours
  /// (all vertices on a closed polyline).</summary>
  public bool Smooth(double amount)
  {
    if (Count < 3) return false;
    bool closed = IsClosed;
    var src = ToArray();
    int n = closed ? Count - 1 : Count;
    for (int i = 0; i < n; i++)
    {
      Point3d a, b;
      if (i == 0 || i == n - 1)
      {
        if (!closed) continue;
        a = src[i == 0 ? n - 1 : i - 1];
        b = src[i == n - 1 ? 0 : i + 1];
      }
      else
      {
        a = src[i - 1];
        b = src[i + 1];
      }
      var avg = 0.5 * (a + b);
      this[i] = src[i] + amount * (avg - src[i]);
    }
    if (closed) this[Count - 1] = this[0];
    return true;
  }

  /// <summary>Splits the polyline at the vertices where the direction turns by more than the angle (radians).</summary>
  public Polyline[] BreakAtAngles(double angle)
  {
    var rc = new List<Polyline>();
    if (Count < 2) return rc.ToArray();
    var current = new Polyline { this[0] };
    for (int i = 1; i < Count; i++)
    {
      current.Add(this[i]);
      if (i < Count - 1)
      {
        var v0 = this[i] - this[i - 1];
        var v1 = this[i + 1] - this[i];
        double a = Vector3d.VectorAngle(v0, v1);
        if (RhinoMath.IsValidDouble(a) && a > angle)
        {
          rc.Add(current);
          current = new Polyline { this[i] };
        }
      }
    }
    if (current.Count > 1) rc.Add(current);
    return rc.ToArray();
  }

  /// <summary>A degree 1 curve through the vertices.</summary>
  public NurbsCurve ToNurbsCurve()
  {
    if (Count < 2) return null;
    return NurbsCurve.Create(false, 1, this);
  }
}
