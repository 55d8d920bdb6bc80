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

  /// <summary>Closed when it has at least four points (three segments) and ends where it starts.</summary>
  public bool IsClosed => Count >= 4 && this[0] == this[Count - 1];

  public int SegmentCount => Math.Max(0, Count - 1);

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

  /// <summary>Triangles (vertex indices) filling a closed, simple polyline, by ear clipping in its best-fit plane;
  /// null when the polyline is not closed or cannot be triangulated.</summary>
  public MeshFace[] TriangulateClosedPolyline()
  {
    if (!IsClosed) return null;
    int n = Count - 1;
    if (n < 3) return null;
    var pts = GetRange(0, n);
    if (Plane.FitPlaneToPoints(pts, out Plane plane) == PlaneFitResult.Failure) return null;
    var u = new double[n];
    var v = new double[n];
    double area = 0.0;
    for (int i = 0; i < n; i++) plane.ClosestParameter(pts[i], out u[i], out v[i]);
    for (int i = 0; i < n; i++)
    {
      int j = (i + 1) % n;
      area += u[i] * v[j] - u[j] * v[i];
    }
    if (area == 0.0) return null;
    var idx = new List<int>();
    for (int i = 0; i < n; i++) idx.Add(i);
    if (area < 0.0) idx.Reverse();
    var faces = new List<MeshFace>();
    int guard = 0;
    while (idx.Count > 3 && guard < 10 * n * n)
    {
      guard++;
      bool clipped = false;
      for (int k = 0; k < idx.Count; k++)
      {
        int a = idx[(k + idx.Count - 1) % idx.Count], b = idx[k], c = idx[(k + 1) % idx.Count];
        double cross = (u[b] - u[a]) * (v[c] - v[a]) - (v[b] - v[a]) * (u[c] - u[a]);
        if (cross <= 0.0) continue;
        bool inside = false;
        foreach (int p in idx)
        {
          if (p == a || p == b || p == c) continue;
          if (InTriangle(u[p], v[p], u[a], v[a], u[b], v[b], u[c], v[c])) { inside = true; break; }
        }
        if (inside) continue;
        faces.Add(area < 0.0 ? new MeshFace(c, b, a) : new MeshFace(a, b, c));
        idx.RemoveAt(k);
        clipped = true;
        break;
      }
      if (!clipped) return null;
    }
    if (idx.Count == 3)
      faces.Add(area < 0.0 ? new MeshFace(idx[2], idx[1], idx[0]) : new MeshFace(idx[0], idx[1], idx[2]));
    return faces.ToArray();
  }

  private static bool InTriangle(double px, double py, double ax, double ay, double bx, double by, double cx, double cy)
  {
    double d1 = (bx - ax) * (py - ay) - (by - ay) * (px - ax);
    double d2 = (cx - bx) * (py - by) - (cy - by) * (px - bx);
    double d3 = (ax - cx) * (py - cy) - (ay - cy) * (px - cx);
    return d1 >= 0.0 && d2 >= 0.0 && d3 >= 0.0;
  }

  /// <summary>A degree 1 curve through the vertices.</summary>
  public NurbsCurve ToNurbsCurve()
  {
    if (Count < 2) return null;
    return NurbsCurve.Create(false, 1, this);
  }
}
