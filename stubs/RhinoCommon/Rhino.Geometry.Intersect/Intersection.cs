// Plain stand-in of the host's API type Rhino.Geometry.Intersect.Intersection, written from the callers.
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using static Rhino.Geometry.GeoMath;

namespace Rhino.Geometry.Intersect;

/// <summary>
/// Intersections. Lines, planes, circles, spheres, polylines and meshes are intersected by plain
/// math; freeform curves, surfaces and Breps need the host's kernel and fail here (null/false).
/// </summary>
public static class Intersection
{
  const double Tiny = 1e-12;

  static Vector3d V(Point3d a, Point3d b) { return new Vector3d(b.X - a.X, b.Y - a.Y, b.Z - a.Z); }
  static Vector3d Mul(Vector3d a, double s) { return new Vector3d(a.X * s, a.Y * s, a.Z * s); }
  static Point3d Add(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
  static Point3d At(Line l, double t) { return Add(l.From, Mul(V(l.From, l.To), t)); }
  static double Clamp01(double t) { return t < 0 ? 0 : (t > 1 ? 1 : t); }

  /// <summary>Parameters of the closest points of two infinite lines; false when parallel.</summary>
  public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
  {
    a = b = 0.0;
    Vector3d d1 = V(lineA.From, lineA.To), d2 = V(lineB.From, lineB.To), r = V(lineB.From, lineA.From);
    double aa = Dot(d1, d1), e = Dot(d2, d2), bb = Dot(d1, d2), c = Dot(d1, r), f = Dot(d2, r);
    double denom = aa * e - bb * bb;
    if (aa <= Tiny || e <= Tiny || Math.Abs(denom) <= Tiny * aa * e) return false;
    a = (bb * f - c * e) / denom;
    b = (aa * f - bb * c) / denom;
    return true;
  }

  /// <summary>
  /// Closest points of two lines, or of the two segments when finiteSegments; with a positive
  /// tolerance, true only when they come that close.
  /// </summary>
  public static bool LineLine(Line lineA, Line lineB, out double a, out double b, double tolerance, bool finiteSegments)
  {
    if (!finiteSegments)
    {
      if (!LineLine(lineA, lineB, out a, out b)) return false;
    }
    else
    {
      Vector3d d1 = V(lineA.From, lineA.To), d2 = V(lineB.From, lineB.To), r = V(lineB.From, lineA.From);
      double aa = Dot(d1, d1), e = Dot(d2, d2), f = Dot(d2, r);
      a = b = 0.0;
      if (aa <= Tiny && e <= Tiny) { }
      else if (aa <= Tiny) b = Clamp01(f / e);
      else
      {
        double c = Dot(d1, r);
        if (e <= Tiny) a = Clamp01(-c / aa);
        else
        {
          double bb = Dot(d1, d2), denom = aa * e - bb * bb;
          if (Math.Abs(denom) <= Tiny * aa * e) return false;
          a = Clamp01((bb * f - c * e) / denom);
          b = (bb * a + f) / e;
          if (b < 0) { b = 0; a = Clamp01(-c / aa); }
          else if (b > 1) { b = 1; a = Clamp01((bb - c) / aa); }
        }
      }
    }
    if (tolerance > 0.0 && Dist(At(lineA, a), At(lineB, b)) > tolerance) return false;
    return true;
  }

  /// <summary>Parameter on the line where it meets the plane; false when parallel.</summary>
  public static bool LinePlane(Line line, Plane plane, out double lineParameter)
  {
    lineParameter = 0.0;
    Vector3d n = plane.ZAxis, d = V(line.From, line.To);
    double nd = Dot(n, d);
    if (Math.Abs(nd) <= Tiny * Len(n) * Len(d) || Len(d) <= Tiny) return false;
    lineParameter = Dot(n, V(line.From, plane.Origin)) / nd;
    return true;
  }

  public static bool PlanePlane(Plane planeA, Plane planeB, out Line intersectionLine)
  {
    intersectionLine = Line.Unset;
    Vector3d n1 = Unit(planeA.ZAxis), n2 = Unit(planeB.ZAxis);
    Vector3d dir = Cross(n1, n2);
    double l2 = Dot(dir, dir);
    if (l2 <= 1e-20) return false;
    double d1 = Dot(n1, new Vector3d(planeA.Origin.X, planeA.Origin.Y, planeA.Origin.Z));
    double d2 = Dot(n2, new Vector3d(planeB.Origin.X, planeB.Origin.Y, planeB.Origin.Z));
    Vector3d p = Mul(Add2(Mul(Cross(n2, dir), d1), Mul(Cross(dir, n1), d2)), 1.0 / l2);
    Point3d o = new Point3d(p.X, p.Y, p.Z);
    intersectionLine = new Line(o, Add(o, Unit(dir)));
    return true;
  }

  static Vector3d Add2(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }

  public static bool PlanePlanePlane(Plane planeA, Plane planeB, Plane planeC, out Point3d intersectionPoint)
  {
    intersectionPoint = Point3d.Unset;
    Vector3d n1 = Unit(planeA.ZAxis), n2 = Unit(planeB.ZAxis), n3 = Unit(planeC.ZAxis);
    double det = Dot(n1, Cross(n2, n3));
    if (Math.Abs(det) <= 1e-12) return false;
    double d1 = Dot(n1, V(Point3d.Origin, planeA.Origin)), d2 = Dot(n2, V(Point3d.Origin, planeB.Origin)), d3 = Dot(n3, V(Point3d.Origin, planeC.Origin));
    Vector3d p = Mul(Add2(Add2(Mul(Cross(n2, n3), d1), Mul(Cross(n3, n1), d2)), Mul(Cross(n1, n2), d3)), 1.0 / det);
    intersectionPoint = new Point3d(p.X, p.Y, p.Z);
    return true;
  }

  /// <summary>Roots of a t^2 + b t + c = 0 (0, 1 or 2 of them, ascending).</summary>
  static int Quadratic(double a, double b, double c, out double t1, out double t2)
  {
    t1 = t2 = 0.0;
    if (Math.Abs(a) <= Tiny) return 0;
    double disc = b * b - 4 * a * c;
    double scale = Math.Max(b * b, Math.Abs(4 * a * c));
    if (disc < -1e-12 * scale) return 0;
    if (Math.Abs(disc) <= 1e-12 * scale) { t1 = t2 = -b / (2 * a); return 1; }
    double s = Math.Sqrt(disc);
    t1 = (-b - s) / (2 * a);
    t2 = (-b + s) / (2 * a);
    if (t1 > t2) { double x = t1; t1 = t2; t2 = x; }
    return 2;
  }

  public static LineCircleIntersection LineCircle(Line line, Circle circle, out double t1, out Point3d point1, out double t2, out Point3d point2)
  {
    t1 = t2 = 0.0;
    point1 = point2 = Point3d.Unset;
    Plane pl = circle.Plane;
    double r = circle.Radius;
    double tol = 1e-10 * Math.Max(1.0, r);
    bool inPlane = Math.Abs(pl.DistanceTo(line.From)) <= tol && Math.Abs(pl.DistanceTo(line.To)) <= tol;
    if (!inPlane)
    {
      double t;
      if (!LinePlane(line, pl, out t)) return LineCircleIntersection.None;
      Point3d p = At(line, t);
      if (Math.Abs(Dist(p, pl.Origin) - r) > tol) return LineCircleIntersection.None;
      t1 = t2 = t;
      point1 = point2 = p;
      return LineCircleIntersection.Single;
    }
    Vector3d d = V(line.From, line.To), m = V(pl.Origin, line.From);
    int n = Quadratic(Dot(d, d), 2 * Dot(d, m), Dot(m, m) - r * r, out t1, out t2);
    if (n == 0) return LineCircleIntersection.None;
    point1 = At(line, t1);
    point2 = At(line, t2);
    return n == 1 ? LineCircleIntersection.Single : LineCircleIntersection.Multiple;
  }

  public static LineSphereIntersection LineSphere(Line line, Sphere sphere, out Point3d intersectionPoint1, out Point3d intersectionPoint2)
  {
    intersectionPoint1 = intersectionPoint2 = Point3d.Unset;
    Vector3d d = V(line.From, line.To), m = V(sphere.Center, line.From);
    double t1, t2;
    int n = Quadratic(Dot(d, d), 2 * Dot(d, m), Dot(m, m) - sphere.Radius * sphere.Radius, out t1, out t2);
    if (n == 0) return LineSphereIntersection.None;
    intersectionPoint1 = At(line, t1);
    intersectionPoint2 = At(line, t2);
    return n == 1 ? LineSphereIntersection.Single : LineSphereIntersection.Multiple;
  }

  /// <summary>Circle parameters (angles) where the circle crosses the plane.</summary>
  public static PlaneCircleIntersection PlaneCircle(Plane plane, Circle circle, out double firstCircleParameter, out double secondCircleParameter)
  {
    firstCircleParameter = secondCircleParameter = RhinoMath.UnsetValue;
    Vector3d n = Unit(plane.ZAxis);
    Plane cp = circle.Plane;
    double r = circle.Radius;
    double A = r * Dot(n, cp.XAxis), B = r * Dot(n, cp.YAxis);
    double D = -Dot(n, V(plane.Origin, cp.Origin));
    double R = Math.Sqrt(A * A + B * B);
    double tol = 1e-12 * Math.Max(1.0, r);
    if (R <= tol) return Math.Abs(D) <= tol ? PlaneCircleIntersection.Coincident : PlaneCircleIntersection.Parallel;
    if (Math.Abs(D) > R + tol) return PlaneCircleIntersection.None;
    double phi = Math.Atan2(B, A);
    double c = Math.Max(-1.0, Math.Min(1.0, D / R));
    double delta = Math.Acos(c);
    firstCircleParameter = Norm(phi - delta);
    secondCircleParameter = Norm(phi + delta);
    if (Math.Abs(Math.Abs(D) - R) <= tol)
    {
      secondCircleParameter = firstCircleParameter;
      return PlaneCircleIntersection.Tangent;
    }
    if (firstCircleParameter > secondCircleParameter)
    {
      double x = firstCircleParameter; firstCircleParameter = secondCircleParameter; secondCircleParameter = x;
    }
    return PlaneCircleIntersection.Secant;
  }

  static double Norm(double a)
  {
    a %= 2 * Math.PI;
    return a < 0 ? a + 2 * Math.PI : a;
  }

  public static PlaneSphereIntersection PlaneSphere(Plane plane, Sphere sphere, out Circle intersectionCircle)
  {
    intersectionCircle = Circle.Unset;
    Vector3d n = Unit(plane.ZAxis);
    double h = Dot(n, V(plane.Origin, sphere.Center));
    double r = sphere.Radius;
    Point3d c = Add(sphere.Center, Mul(n, -h));
    Plane cp = new Plane(c, plane.XAxis, plane.YAxis);
    double tol = 1e-12 * Math.Max(1.0, r);
    if (Math.Abs(h) > r + tol) return PlaneSphereIntersection.None;
    if (Math.Abs(Math.Abs(h) - r) <= tol)
    {
      intersectionCircle = new Circle(cp, 0.0);
      return PlaneSphereIntersection.Point;
    }
    intersectionCircle = new Circle(cp, Math.Sqrt(r * r - h * h));
    return PlaneSphereIntersection.Circle;
  }

  public static SphereSphereIntersection SphereSphere(Sphere sphereA, Sphere sphereB, out Circle intersectionCircle)
  {
    intersectionCircle = Circle.Unset;
    double r1 = sphereA.Radius, r2 = sphereB.Radius;
    Vector3d axis = V(sphereA.Center, sphereB.Center);
    double d = Len(axis);
    double tol = 1e-12 * Math.Max(1.0, Math.Max(r1, r2));
    if (d <= tol) return Math.Abs(r1 - r2) <= tol ? SphereSphereIntersection.Overlap : SphereSphereIntersection.None;
    if (d > r1 + r2 + tol || d < Math.Abs(r1 - r2) - tol) return SphereSphereIntersection.None;
    Vector3d u = Mul(axis, 1.0 / d);
    double x = (d * d + r1 * r1 - r2 * r2) / (2 * d);
    Point3d c = Add(sphereA.Center, Mul(u, x));
    double rr = r1 * r1 - x * x;
    if (Math.Abs(d - (r1 + r2)) <= tol || Math.Abs(d - Math.Abs(r1 - r2)) <= tol || rr <= 0)
    {
      intersectionCircle = new Circle(new Plane(c, u), 0.0);
      return SphereSphereIntersection.Point;
    }
    intersectionCircle = new Circle(new Plane(c, u), Math.Sqrt(rr));
    return SphereSphereIntersection.Circle;
  }

  /// <summary>Polyline (and line) curves are cut by the plane exactly; other curves need the kernel.</summary>
  public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
  {
    Polyline pl;
    if (curve == null || !curve.TryGetPolyline(out pl)) return null;
    double[] s = SegmentParameters(curve, pl);
    List<IntersectionEvent> events = new List<IntersectionEvent>();
    Vector3d n = Unit(plane.ZAxis);
    for (int i = 0; i < pl.Count - 1; i++)
    {
      double da = Dot(n, V(plane.Origin, pl[i])), db = Dot(n, V(plane.Origin, pl[i + 1]));
      if (Math.Abs(da) <= tolerance && Math.Abs(db) <= tolerance)
      {
        IntersectionEvent e = IntersectionEvent.AtPoint(pl[i], s[i], pl[i], 0);
        e.IsPoint = false;
        e.PointA2 = e.PointB2 = pl[i + 1];
        e.OverlapA = new Interval(s[i], s[i + 1]);
        events.Add(e);
        continue;
      }
      if ((da > tolerance && db > tolerance) || (da < -tolerance && db < -tolerance)) continue;
      double f = Math.Abs(da - db) <= Tiny ? 0.0 : da / (da - db);
      f = Clamp01(f);
      double t = s[i] + f * (s[i + 1] - s[i]);
      bool dup = false;
      foreach (IntersectionEvent e in events)
        if (Math.Abs(e.ParameterA - t) <= Tiny || (e.IsOverlap && e.OverlapA.IncludesParameter(t))) dup = true;
      if (dup) continue;
      Point3d p = curve.PointAt(t);
      events.Add(IntersectionEvent.AtPoint(p, t, plane.ClosestPoint(p), 0));
    }
    return new CurveIntersections(events);
  }

  /// <summary>Curve parameters of the polyline's corners.</summary>
  static double[] SegmentParameters(Curve curve, Polyline pl)
  {
    double[] s = new double[pl.Count];
    for (int i = 0; i < pl.Count; i++)
    {
      double t;
      curve.ClosestPoint(pl[i], out t);
      s[i] = t;
    }
    s[0] = curve.Domain.T0;
    s[pl.Count - 1] = curve.Domain.T1;
    return s;
  }

  /// <summary>Polyline (and line) curves cross exactly; other curves need the kernel.</summary>
  public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
  {
    Polyline pa, pb;
    if (curveA == null || curveB == null || !curveA.TryGetPolyline(out pa) || !curveB.TryGetPolyline(out pb)) return null;
    double[] sa = SegmentParameters(curveA, pa), sb = SegmentParameters(curveB, pb);
    List<IntersectionEvent> events = new List<IntersectionEvent>();
    for (int i = 0; i < pa.Count - 1; i++)
      for (int j = 0; j < pb.Count - 1; j++)
      {
        double a, b;
        Line la = new Line(pa[i], pa[i + 1]), lb = new Line(pb[j], pb[j + 1]);
        // overlapTolerance is ignored and parallel segments give no event, so overlaps are never
        // reported, unlike RhinoCommon.
        if (!LineLine(la, lb, out a, out b, tolerance > 0 ? tolerance : 1e-8, true)) continue;
        double ta = sa[i] + a * (sa[i + 1] - sa[i]), tb = sb[j] + b * (sb[j + 1] - sb[j]);
        bool dup = false;
        foreach (IntersectionEvent e in events)
          if (Dist(e.PointA, At(la, a)) <= Math.Max(tolerance, Tiny)) dup = true;
        if (!dup) events.Add(IntersectionEvent.AtPoint(At(la, a), ta, At(lb, b), tb));
      }
    return new CurveIntersections(events);
  }

  /// <summary>Parameter along the ray of its first hit on the mesh; negative when it misses.</summary>
  public static double MeshRay(Mesh mesh, Ray3d ray)
  {
    double best = -1.0;
    foreach (Point3d[] tri in Triangles(mesh))
    {
      double t = RayTriangle(ray.Position, ray.Direction, tri[0], tri[1], tri[2]);
      if (t >= 0.0 && (best < 0.0 || t < best)) best = t;
    }
    return best;
  }

  static IEnumerable<Point3d[]> FaceTriangles(Mesh mesh, MeshFace f)
  {
    Point3d a = mesh.V(f.A), b = mesh.V(f.B), c = mesh.V(f.C);
    yield return new[] { a, b, c };
    if (f.IsQuad) yield return new[] { a, c, mesh.V(f.D) };
  }

  static IEnumerable<Point3d[]> Triangles(Mesh mesh)
  {
    foreach (MeshFace f in mesh.Faces)
      foreach (Point3d[] t in FaceTriangles(mesh, f)) yield return t;
  }

  /// <summary>Moeller-Trumbore: the ray parameter of the hit, or -1.</summary>
  static double RayTriangle(Point3d o, Vector3d d, Point3d a, Point3d b, Point3d c)
  {
    Vector3d e1 = V(a, b), e2 = V(a, c);
    Vector3d p = Cross(d, e2);
    double det = Dot(e1, p);
    if (Math.Abs(det) <= 1e-14) return -1.0;
    double inv = 1.0 / det;
    Vector3d s = V(a, o);
    double u = Dot(s, p) * inv;
    if (u < -1e-12 || u > 1 + 1e-12) return -1.0;
    Vector3d q = Cross(s, e1);
    double v = Dot(d, q) * inv;
    if (v < -1e-12 || u + v > 1 + 1e-12) return -1.0;
    double t = Dot(e2, q) * inv;
    return t >= 0.0 ? t : -1.0;
  }

  /// <summary>Points where the polyline passes through the faces, in order along it.</summary>
  public static Point3d[] MeshPolyline(Mesh mesh, PolylineCurve curve, out int[] faceIds)
  {
    List<Point3d> pts = new List<Point3d>();
    List<int> ids = new List<int>();
    for (int i = 0; i < curve.PointCount - 1; i++)
    {
      Point3d a = curve.Point(i), b = curve.Point(i + 1);
      List<KeyValuePair<double, int>> hits = new List<KeyValuePair<double, int>>();
      int fi = 0;
      foreach (MeshFace f in mesh.Faces)
      {
        foreach (Point3d[] tri in FaceTriangles(mesh, f))
        {
          double t = RayTriangle(a, V(a, b), tri[0], tri[1], tri[2]);
          if (t >= 0.0 && t <= 1.0) { hits.Add(new KeyValuePair<double, int>(t, fi)); break; }
        }
        fi++;
      }
      hits.Sort((x, y) => x.Key.CompareTo(y.Key));
      foreach (KeyValuePair<double, int> h in hits)
      {
        Point3d p = Add(a, Mul(V(a, b), h.Key));
        if (pts.Count > 0 && Dist(pts[pts.Count - 1], p) <= Tiny && ids[ids.Count - 1] == h.Value) continue;
        pts.Add(p);
        ids.Add(h.Value);
      }
    }
    faceIds = ids.ToArray();
    return pts.ToArray();
  }

  /// <summary>The section of the mesh by the plane, as polylines chained from the face cuts.</summary>
  public static Polyline[] MeshPlane(Mesh mesh, Plane plane)
  {
    Vector3d n = Unit(plane.ZAxis);
    List<Line> segments = new List<Line>();
    foreach (Point3d[] tri in Triangles(mesh))
    {
      List<Point3d> cut = new List<Point3d>();
      for (int k = 0; k < 3; k++)
      {
        Point3d a = tri[k], b = tri[(k + 1) % 3];
        double da = Dot(n, V(plane.Origin, a)), db = Dot(n, V(plane.Origin, b));
        if ((da > 0) == (db > 0) || da == db) continue;
        cut.Add(Add(a, Mul(V(a, b), da / (da - db))));
      }
      if (cut.Count == 2 && Dist(cut[0], cut[1]) > Tiny) segments.Add(new Line(cut[0], cut[1]));
    }
    if (segments.Count == 0) return null;
    double tol = 1e-9;
    List<Polyline> result = new List<Polyline>();
    while (segments.Count > 0)
    {
      List<Point3d> chain = new List<Point3d> { segments[0].From, segments[0].To };
      segments.RemoveAt(0);
      bool grown = true;
      while (grown)
      {
        grown = false;
        for (int i = 0; i < segments.Count; i++)
        {
          Line s = segments[i];
          Point3d head = chain[0], tail = chain[chain.Count - 1];
          if (Dist(s.From, tail) <= tol) chain.Add(s.To);
          else if (Dist(s.To, tail) <= tol) chain.Add(s.From);
          else if (Dist(s.To, head) <= tol) chain.Insert(0, s.From);
          else if (Dist(s.From, head) <= tol) chain.Insert(0, s.To);
          else continue;
          segments.RemoveAt(i);
          grown = true;
          break;
        }
      }
      result.Add(new Polyline(chain));
    }
    return result.ToArray();
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public static CurveIntersections CurveSelf(Curve curve, double tolerance) { return null; }
  public static CurveIntersections CurveSurface(Curve curve, Interval curveDomain, Surface surface, double tolerance, double overlapTolerance) { return null; }
  public static Line[] MeshMeshFast(Mesh meshA, Mesh meshB) { return null; }
  public static Polyline[] MeshMeshAccurate(Mesh meshA, Mesh meshB, double tolerance) { return null; }

  public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
  {
    overlapCurves = new Curve[0];
    intersectionPoints = new Point3d[0];
    return false;
  }

  public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
  {
    intersectionCurves = new Curve[0];
    intersectionPoints = new Point3d[0];
    return false;
  }

  public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
  {
    intersectionCurves = new Curve[0];
    intersectionPoints = new Point3d[0];
    return false;
  }
}
