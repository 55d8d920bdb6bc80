// Plain stand-in of the host's API type Rhino.Geometry.Brep, written from the callers.
using System;
using System.Collections.Generic;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry;

/// <summary>
/// A boundary representation held as data: untrimmed faces (one surface each), the edges
/// between them and their vertices. Built here only from surfaces (faces meeting along
/// coincident boundary edges share them); the kernel operations of the host (booleans,
/// lofts, sweeps, trims, planar regions) return what a failed call returns.
/// </summary>
[Serializable]
public class Brep : GeometryBase
{
  internal List<Surface> m_faces = new List<Surface>();
  internal List<bool> m_reversed = new List<bool>();
  internal List<Curve> m_edges = new List<Curve>();
  internal List<int[]> m_edge_vertices = new List<int[]>();
  internal List<List<int>> m_edge_faces = new List<List<int>>();
  internal List<List<int>> m_face_edges = new List<List<int>>();
  internal List<List<int>> m_face_sides = new List<List<int>>();
  internal List<Point3d> m_vertices = new List<Point3d>();

  public Brep() { }

  public BrepFaceList Faces { get { return new BrepFaceList(this); } }
  public BrepEdgeList Edges { get { return new BrepEdgeList(this); } }
  public BrepVertexList Vertices { get { return new BrepVertexList(this); } }
  public BrepLoopList Loops { get { return new BrepLoopList(this); } }
  public BrepTrimList Trims { get { return new BrepTrimList(this); } }

  /// <summary>
  /// This stub checks only that there is a face, unlike RhinoCommon, whose IsValid tests the whole
  /// topology and geometry.
  /// </summary>
  public override bool IsValid { get { return m_faces.Count > 0; } }

  /// <summary>Closed when every edge joins exactly two faces.</summary>
  public bool IsSolid
  {
    get
    {
      if (m_faces.Count == 0) return false;
      foreach (List<int> f in m_edge_faces)
        if (f.Count != 2) return false;
      return true;
    }
  }

  public bool IsManifold
  {
    get
    {
      foreach (List<int> f in m_edge_faces)
        if (f.Count > 2) return false;
      return true;
    }
  }

  public bool IsSurface { get { return m_faces.Count == 1; } }

  public BrepSolidOrientation SolidOrientation
  {
    // Every solid reports Outward in this stub, unlike RhinoCommon, which can also report Inward
    // for a solid whose faces point in.
    get { return IsSolid ? BrepSolidOrientation.Outward : BrepSolidOrientation.None; }
  }

  public void Flip()
  {
    for (int i = 0; i < m_reversed.Count; i++) m_reversed[i] = !m_reversed[i];
  }

  /// <summary>Adds a face for the surface and joins its boundary to coincident edges.</summary>
  internal int AddFace(Surface srf, double tolerance)
  {
    int fi = m_faces.Count;
    m_faces.Add(srf);
    m_reversed.Add(false);
    List<int> loop = new List<int>();
    m_face_edges.Add(loop);
    List<int> sides = new List<int>();
    m_face_sides.Add(sides);
    Interval du = srf.Domain(0), dv = srf.Domain(1);
    Point3d[] corners = { srf.PointAt(du.T0, dv.T0), srf.PointAt(du.T1, dv.T0), srf.PointAt(du.T1, dv.T1), srf.PointAt(du.T0, dv.T1) };
    for (int side = 0; side < 4; side++)
    {
      Curve c = srf.BoundaryCurve(side);
      if (c == null || c.GetLength() <= tolerance) continue;
      Point3d a = c.PointAtStart, b = c.PointAtEnd, m = c.PointAt(c.Domain.Mid);
      int found = -1;
      for (int e = 0; e < m_edges.Count && found < 0; e++)
      {
        Curve ec = m_edges[e];
        bool ends = (GeoMath.Dist(ec.PointAtStart, a) <= tolerance && GeoMath.Dist(ec.PointAtEnd, b) <= tolerance)
          || (GeoMath.Dist(ec.PointAtStart, b) <= tolerance && GeoMath.Dist(ec.PointAtEnd, a) <= tolerance);
        if (ends && GeoMath.Dist(ec.PointAt(ec.Domain.Mid), m) <= tolerance) found = e;
      }
      if (found < 0)
      {
        found = m_edges.Count;
        m_edges.Add(c);
        m_edge_vertices.Add(new int[] { VertexAt(a, tolerance), VertexAt(b, tolerance) });
        m_edge_faces.Add(new List<int>());
      }
      m_edge_faces[found].Add(fi);
      loop.Add(found);
      sides.Add(side);
    }
    return fi;
  }

  int VertexAt(Point3d p, double tolerance)
  {
    for (int i = 0; i < m_vertices.Count; i++)
      if (GeoMath.Dist(m_vertices[i], p) <= tolerance) return i;
    m_vertices.Add(p);
    return m_vertices.Count - 1;
  }

  internal static Brep FromSurfaces(IEnumerable<Surface> surfaces, double tolerance)
  {
    Brep b = new Brep();
    foreach (Surface s in surfaces)
      if (s != null) b.AddFace(s, tolerance <= 0.0 ? 1e-8 : tolerance);
    return b.m_faces.Count == 0 ? null : b;
  }

  internal static Brep CreateFromSurface(Surface surface)
  {
    if (surface == null || !surface.IsValid) return null;
    return FromSurfaces(new Surface[] { (Surface)surface.Duplicate() }, 1e-8);
  }

  /// <summary>A closed box of six planar faces.</summary>
  public static Brep CreateFromBox(IEnumerable<Point3d> corners)
  {
    List<Point3d> c = new List<Point3d>(corners);
    if (c.Count != 8) return null;
    int[][] quads = { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
    List<Surface> faces = new List<Surface>();
    foreach (int[] q in quads)
    {
      Surface s = Quad(c[q[0]], c[q[1]], c[q[2]], c[q[3]]);
      if (s == null) return null;
      faces.Add(s);
    }
    return FromSurfaces(faces, 1e-8 * Math.Max(1.0, GeoMath.Dist(c[0], c[6])));
  }

  public static Brep CreateFromBox(Box box)
  {
    if (!box.IsValid) return null;
    return CreateFromBox(box.GetCorners());
  }

  /// <summary>The bilinear surface on four corners (a-b-c-d around).</summary>
  static Surface Quad(Point3d a, Point3d b, Point3d c, Point3d d)
  {
    return NurbsSurface.CreateFromPoints(new Point3d[] { a, d, b, c }, 2, 2, 1, 1);
  }

  public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
  {
    Surface s = Quad(corner1, corner2, corner3, corner4);
    return s == null ? null : FromSurfaces(new Surface[] { s }, tolerance);
  }

  public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, double tolerance)
  {
    Surface s = Quad(corner1, corner2, corner3, corner3);
    return s == null ? null : FromSurfaces(new Surface[] { s }, tolerance);
  }

  /// <summary>Joins the faces of the breps, sharing coincident edges.</summary>
  public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
  {
    // All faces go into one brep here, even pieces that share no edge, unlike RhinoCommon, which
    // returns each connected piece as its own brep.
    List<Surface> faces = new List<Surface>();
    if (brepsToJoin == null) return null;
    foreach (Brep b in brepsToJoin)
      if (b != null)
        foreach (Surface s in b.m_faces) faces.Add((Surface)s.Duplicate());
    Brep r = FromSurfaces(faces, tolerance);
    return r == null ? null : new Brep[] { r };
  }

  public Brep DuplicateBrep()
  {
    return (Brep)Duplicate();
  }

  public Rhino.Geometry.Collections.BrepSurfaceList Surfaces { get { return new Rhino.Geometry.Collections.BrepSurfaceList(this); } }

  /// <summary>The edge curves, plus density + 1 iso curves each way through every face when density is positive.</summary>
  public Curve[] GetWireframe(int density)
  {
    List<Curve> r = new List<Curve>(DuplicateEdgeCurves());
    if (density > 0)
      foreach (Surface s in m_faces)
        for (int dir = 0; dir < 2; dir++)
        {
          Interval d = s.Domain(1 - dir);
          for (int i = 1; i <= density + 1; i++)
            r.Add(s.IsoCurve(dir, d.ParameterAt((double)i / (density + 2))));
        }
    return r.ToArray();
  }

  public Curve[] DuplicateEdgeCurves()
  {
    return DuplicateEdgeCurves(false);
  }

  public Curve[] DuplicateEdgeCurves(bool nakedOnly)
  {
    List<Curve> r = new List<Curve>();
    for (int i = 0; i < m_edges.Count; i++)
      if (!nakedOnly || m_edge_faces[i].Count == 1) r.Add(m_edges[i].DuplicateCurve());
    return r.ToArray();
  }

  public Point3d[] DuplicateVertices()
  {
    return m_vertices.ToArray();
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    Point3d best = Point3d.Unset;
    double d = double.MaxValue;
    foreach (Surface s in m_faces)
    {
      double u, v;
      if (!s.ClosestPoint(testPoint, out u, out v)) continue;
      Point3d p = s.PointAt(u, v);
      if (GeoMath.Dist(p, testPoint) < d) { d = GeoMath.Dist(p, testPoint); best = p; }
    }
    return best;
  }

  public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
  {
    closestPoint = Point3d.Unset;
    ci = ComponentIndex.Unset;
    s = t = 0.0;
    normal = new Vector3d(0, 0, 0);
    double d = double.MaxValue;
    for (int i = 0; i < m_faces.Count; i++)
    {
      double u, v;
      if (!m_faces[i].ClosestPoint(testPoint, out u, out v)) continue;
      Point3d p = m_faces[i].PointAt(u, v);
      double dist = GeoMath.Dist(p, testPoint);
      if (dist >= d) continue;
      d = dist; closestPoint = p; s = u; t = v;
      ci = new ComponentIndex(ComponentIndexType.BrepFace, i);
      normal = m_faces[i].NormalAt(u, v);
      if (m_reversed[i]) normal = new Vector3d(-normal.X, -normal.Y, -normal.Z);
    }
    if (ci.Index < 0) return false;
    return maximumDistance <= 0.0 || d <= maximumDistance;
  }

  /// <summary>
  /// Containment in a closed Brep of planar faces, by the parity of a ray's crossings (a point
  /// within tolerance of a face is inside unless strictlyIn). Curved faces need the host's
  /// kernel: then it fails (false).
  /// </summary>
  public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
  {
    if (!IsSolid) return false;
    List<Plane> planes = new List<Plane>();
    foreach (Surface f in m_faces)
    {
      Plane pl;
      if (!f.TryGetPlane(out pl, Math.Max(tolerance, 1e-9))) return false;
      planes.Add(pl);
    }
    for (int i = 0; i < m_faces.Count; i++)
      if (Math.Abs(planes[i].DistanceTo(point)) <= tolerance && OnFace(m_faces[i], point, tolerance)) return !strictlyIn;
    Vector3d dir = GeoMath.Unit(new Vector3d(0.5773, 0.5774, 0.5775));
    int hits = 0;
    for (int i = 0; i < m_faces.Count; i++)
    {
      Vector3d n = planes[i].ZAxis;
      double dn = GeoMath.Dot(n, dir);
      if (Math.Abs(dn) < 1e-12) continue;
      double t = GeoMath.Dot(n, GeoMath.Sub(planes[i].Origin, point)) / dn;
      if (t <= 0.0) continue;
      if (OnFace(m_faces[i], point + dir * t, Math.Max(tolerance, 1e-9))) hits++;
    }
    return hits % 2 == 1;
  }

  static bool OnFace(Surface face, Point3d p, double tolerance)
  {
    double u, v;
    if (!face.ClosestPoint(p, out u, out v)) return false;
    return GeoMath.Dist(face.PointAt(u, v), p) <= tolerance;
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance) { return null; }
  public static Brep[] CreateBooleanIntersection(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance) { return null; }
  public static Brep[] CreateBooleanDifference(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance) { return null; }
  public static Brep[] CreateBooleanDifference(Brep firstBrep, Brep secondBrep, double tolerance) { return null; }
  public static Brep[] CreatePipe(Curve rail, double radius, bool localBlending, PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians) { return new Brep[0]; }
  public static Brep[] CreatePipe(Curve rail, IEnumerable<double> railRadiiParameters, IEnumerable<double> radii, bool localBlending, PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians) { return new Brep[0]; }
  public static Brep CreateTrimmedSurface(BrepFace trimSource, Surface surfaceSource, double tolerance) { return null; }
  public static Brep[] CreatePlanarBreps(Curve inputLoop) { return null; }
  public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops) { return null; }
  public static Brep CreatePatch(IEnumerable<GeometryBase> geometry, int uSpans, int vSpans, double tolerance) { return null; }
  public static Brep CreatePatch(IEnumerable<GeometryBase> geometry, Surface startingSurface, int uSpans, int vSpans, bool trim, bool tangency, double pointSpacing, double flexibility, double surfacePull, bool[] fixEdges, double tolerance) { return null; }
  public static Brep CopyTrimCurves(BrepFace trimSource, Surface surfaceSource, double tolerance) { return null; }
  public static Brep TryConvertBrep(GeometryBase geometry) { return null; }
  public static Brep[] CreateSolid(IEnumerable<Brep> breps, double tolerance) { return new Brep[0]; }
  public static Brep[] CreateFromSweep(Curve rail1, Curve rail2, IEnumerable<Curve> shapes, bool closed, double tolerance) { return new Brep[0]; }
  public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed) { return new Brep[0]; }
  public static Brep[] CreateFromLoftRebuild(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed, int rebuildPointCount) { return new Brep[0]; }
  public static Brep[] CreateFromLoftRefit(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed, double refitTolerance) { return new Brep[0]; }
  public static Brep CreateEdgeSurface(IEnumerable<Curve> curves) { return null; }
  public Brep[] Split(Brep cutter, double intersectionTolerance) { return new Brep[0]; }
  public Brep CapPlanarHoles(double tolerance) { return null; }
  public bool MergeCoplanarFaces(double tolerance) { return false; }
  public double GetArea() { return 0.0; }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (Surface s in m_faces) pts.AddRange(s.HeldPoints());
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    foreach (Surface s in m_faces)
      if (!s.Transform(xform)) return false;
    foreach (Curve c in m_edges)
      if (!c.Transform(xform)) return false;
    for (int i = 0; i < m_vertices.Count; i++) m_vertices[i] = GeoMath.Apply(xform, m_vertices[i]);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    Brep b = new Brep();
    foreach (Surface s in m_faces) b.m_faces.Add((Surface)s.Duplicate());
    b.m_reversed.AddRange(m_reversed);
    foreach (Curve c in m_edges) b.m_edges.Add(c.DuplicateCurve());
    foreach (int[] v in m_edge_vertices) b.m_edge_vertices.Add((int[])v.Clone());
    foreach (List<int> f in m_edge_faces) b.m_edge_faces.Add(new List<int>(f));
    foreach (List<int> e in m_face_edges) b.m_face_edges.Add(new List<int>(e));
    foreach (List<int> e in m_face_sides) b.m_face_sides.Add(new List<int>(e));
    b.m_vertices.AddRange(m_vertices);
    return b;
  }
}
