// Plain stand-in of the host's API type Rhino.Geometry.Mesh, written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry;

/// <summary>
/// A polygon mesh holding its vertices, faces, normals, colours and texture coordinates;
/// topology (vertices merged by location, edges between them) is worked out on request.
/// Meshing of Breps and mesh booleans need the host's kernel and fail here.
/// </summary>
[Serializable]
public class Mesh : GeometryBase
{
  internal List<Point3f> m_vertices = new List<Point3f>();
  internal List<MeshFace> m_faces = new List<MeshFace>();
  internal List<Vector3f> m_normals = new List<Vector3f>();
  internal List<Vector3f> m_face_normals = new List<Vector3f>();
  internal List<Color> m_colors = new List<Color>();
  internal List<Point2f> m_texture = new List<Point2f>();

  public Mesh() { }

  public MeshVertexList Vertices { get { return new MeshVertexList(this); } }
  public MeshFaceList Faces { get { return new MeshFaceList(this); } }
  public MeshVertexNormalList Normals { get { return new MeshVertexNormalList(this); } }
  public MeshFaceNormalList FaceNormals { get { return new MeshFaceNormalList(this); } }
  public MeshVertexColorList VertexColors { get { return new MeshVertexColorList(this); } }
  public MeshTopologyVertexList TopologyVertices { get { return new MeshTopologyVertexList(this); } }
  public MeshTopologyEdgeList TopologyEdges { get { return new MeshTopologyEdgeList(this); } }

  public override bool IsValid
  {
    get
    {
      if (m_vertices.Count < 3 || m_faces.Count == 0) return false;
      foreach (MeshFace f in m_faces)
        if (!f.IsValid(m_vertices.Count)) return false;
      return true;
    }
  }

  /// <summary>Closed when every topology edge is shared by exactly two faces.</summary>
  public bool IsClosed
  {
    get
    {
      MeshTopologyEdgeList edges = TopologyEdges;
      if (edges.Count == 0) return false;
      for (int i = 0; i < edges.Count; i++)
        if (edges.GetConnectedFaces(i).Length != 2) return false;
      return true;
    }
  }

  /// <summary>
  /// topologicalTest is ignored, and isOriented only copies the manifold result. RhinoCommon checks
  /// that neighbouring faces are oriented consistently.
  /// </summary>
  public bool IsManifold(bool topologicalTest, out bool isOriented, out bool hasBoundary)
  {
    MeshTopologyEdgeList edges = TopologyEdges;
    bool manifold = true;
    hasBoundary = false;
    for (int i = 0; i < edges.Count; i++)
    {
      int n = edges.GetConnectedFaces(i).Length;
      if (n == 1) hasBoundary = true;
      if (n > 2) manifold = false;
    }
    isOriented = manifold;
    return manifold;
  }

  public Mesh DuplicateMesh()
  {
    return (Mesh)Duplicate();
  }

  /// <summary>Adds the other mesh's vertices, faces and per-vertex data.</summary>
  public void Append(Mesh other)
  {
    if (other == null) return;
    int offset = m_vertices.Count;
    bool normals = m_normals.Count == offset && other.m_normals.Count == other.m_vertices.Count;
    bool colors = m_colors.Count == offset && other.m_colors.Count == other.m_vertices.Count;
    bool texture = m_texture.Count == offset && other.m_texture.Count == other.m_vertices.Count;
    bool faceNormals = m_face_normals.Count == m_faces.Count && other.m_face_normals.Count == other.m_faces.Count;
    m_vertices.AddRange(other.m_vertices);
    foreach (MeshFace f in other.m_faces)
      m_faces.Add(new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset));
    if (normals) m_normals.AddRange(other.m_normals); else m_normals.Clear();
    if (colors) m_colors.AddRange(other.m_colors); else m_colors.Clear();
    if (texture) m_texture.AddRange(other.m_texture); else m_texture.Clear();
    if (faceNormals) m_face_normals.AddRange(other.m_face_normals); else m_face_normals.Clear();
  }

  public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
  {
    if (vertexNormals)
      for (int i = 0; i < m_normals.Count; i++) m_normals[i] = new Vector3f(-m_normals[i].X, -m_normals[i].Y, -m_normals[i].Z);
    if (faceNormals)
      for (int i = 0; i < m_face_normals.Count; i++) m_face_normals[i] = new Vector3f(-m_face_normals[i].X, -m_face_normals[i].Y, -m_face_normals[i].Z);
    if (faceOrientation)
      for (int i = 0; i < m_faces.Count; i++) m_faces[i] = m_faces[i].Flip();
  }

  /// <summary>Merges the vertices at one location where the normals of the faces meeting there differ by less than the angle.</summary>
  public void Weld(double angleToleranceRadians)
  {
    List<Vector3d>[] normals = new List<Vector3d>[m_vertices.Count];
    for (int i = 0; i < normals.Length; i++) normals[i] = new List<Vector3d>();
    for (int i = 0; i < m_faces.Count; i++)
    {
      MeshFace f = m_faces[i];
      foreach (int v in f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C }) normals[v].Add(FaceNormal(i));
    }
    int[] to = new int[m_vertices.Count];
    for (int i = 0; i < to.Length; i++) to[i] = i;
    MeshTopologyVertexList tv = TopologyVertices;
    for (int t = 0; t < tv.Count; t++)
    {
      int[] ids = tv.MeshVertexIndices(t);
      for (int a = 1; a < ids.Length; a++)
        for (int b = 0; b < a; b++)
          if (normals[ids[a]].Exists(na => normals[ids[b]].Exists(nb => Vector3d.VectorAngle(na, nb) < angleToleranceRadians)))
            to[Root(to, ids[a])] = Root(to, ids[b]);
    }
    for (int i = 0; i < m_faces.Count; i++)
    {
      MeshFace f = m_faces[i];
      m_faces[i] = new MeshFace(Root(to, f.A), Root(to, f.B), Root(to, f.C), Root(to, f.D));
    }
    List<int> merged = new List<int>();
    for (int i = 0; i < to.Length; i++) if (to[i] != i) merged.Add(i);
    bool had = m_normals.Count > 0, hadFace = m_face_normals.Count > 0;
    Vertices.Remove(merged, false);
    if (had) Normals.ComputeNormals();
    if (hadFace) FaceNormals.ComputeFaceNormals();
  }

  static int Root(int[] to, int i)
  {
    while (to[i] != i) i = to[i];
    return i;
  }

  // Offsetting a mesh is the host kernel's work: it fails here.
  public Mesh Offset(double distance) { return null; }

  /// <summary>Nearest point on the faces (each face taken as its triangles).</summary>
  public Point3d ClosestPoint(Point3d testPoint)
  {
    Point3d best = Point3d.Unset;
    double d = double.MaxValue;
    foreach (MeshFace f in m_faces)
    {
      Point3d p = ClosestOnTriangle(testPoint, V(f.A), V(f.B), V(f.C));
      if (GeoMath.Dist(p, testPoint) < d) { d = GeoMath.Dist(p, testPoint); best = p; }
      if (f.IsQuad)
      {
        p = ClosestOnTriangle(testPoint, V(f.A), V(f.C), V(f.D));
        if (GeoMath.Dist(p, testPoint) < d) { d = GeoMath.Dist(p, testPoint); best = p; }
      }
    }
    return best;
  }

  /// <summary>Index of the nearest face, with the nearest point on it; -1 beyond maximumDistance (when positive).</summary>
  public int ClosestPoint(Point3d testPoint, out Point3d pointOnMesh, double maximumDistance)
  {
    MeshPoint mp = ClosestMeshPoint(testPoint, maximumDistance);
    pointOnMesh = mp == null ? Point3d.Unset : mp.Point;
    return mp == null ? -1 : mp.FaceIndex;
  }

  internal Point3d V(int i)
  {
    return new Point3d(m_vertices[i].X, m_vertices[i].Y, m_vertices[i].Z);
  }

  static Point3d ClosestOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c)
  {
    Vector3d ab = GeoMath.Sub(b, a), ac = GeoMath.Sub(c, a), ap = GeoMath.Sub(p, a);
    double d1 = GeoMath.Dot(ab, ap), d2 = GeoMath.Dot(ac, ap);
    if (d1 <= 0 && d2 <= 0) return a;
    Vector3d bp = GeoMath.Sub(p, b);
    double d3 = GeoMath.Dot(ab, bp), d4 = GeoMath.Dot(ac, bp);
    if (d3 >= 0 && d4 <= d3) return b;
    double vc = d1 * d4 - d3 * d2;
    if (vc <= 0 && d1 >= 0 && d3 <= 0) return GeoMath.Lerp(a, b, d1 / (d1 - d3));
    Vector3d cp = GeoMath.Sub(p, c);
    double d5 = GeoMath.Dot(ab, cp), d6 = GeoMath.Dot(ac, cp);
    if (d6 >= 0 && d5 <= d6) return c;
    double vb = d5 * d2 - d1 * d6;
    if (vb <= 0 && d2 >= 0 && d6 <= 0) return GeoMath.Lerp(a, c, d2 / (d2 - d6));
    double va = d3 * d6 - d5 * d4;
    if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0) return GeoMath.Lerp(b, c, (d4 - d3) / ((d4 - d3) + (d5 - d6)));
    double den = 1.0 / (va + vb + vc);
    double v = vb * den, w = vc * den;
    return new Point3d(a.X + ab.X * v + ac.X * w, a.Y + ab.Y * v + ac.Y * w, a.Z + ab.Z * v + ac.Z * w);
  }

  public void CopyFrom(Mesh other)
  {
    Mesh m = (Mesh)other.DuplicateCore();
    m_vertices = m.m_vertices; m_faces = m.m_faces; m_normals = m.m_normals;
    m_face_normals = m.m_face_normals; m_colors = m.m_colors; m_texture = m.m_texture;
  }

  /// <summary>Corner weights of a face evaluated at t0..t3 (triangles use the first three).</summary>
  double[] Weights(int faceIndex, double t0, double t1, double t2, double t3, out int[] ids)
  {
    MeshFace f = m_faces[faceIndex];
    ids = new[] { f.A, f.B, f.C, f.D };
    return f.IsTriangle ? new[] { t0, t1, t2 + t3, 0.0 } : new[] { t0, t1, t2, t3 };
  }

  public Point3d PointAt(int faceIndex, double t0, double t1, double t2, double t3)
  {
    if (faceIndex < 0 || faceIndex >= m_faces.Count) return Point3d.Unset;
    int[] ids;
    double[] w = Weights(faceIndex, t0, t1, t2, t3, out ids);
    double x = 0, y = 0, z = 0;
    for (int i = 0; i < 4; i++) { Point3d p = V(ids[i]); x += w[i] * p.X; y += w[i] * p.Y; z += w[i] * p.Z; }
    return new Point3d(x, y, z);
  }

  public Vector3d NormalAt(int faceIndex, double t0, double t1, double t2, double t3)
  {
    if (faceIndex < 0 || faceIndex >= m_faces.Count) return Vector3d.Unset;
    if (m_normals.Count != m_vertices.Count) return FaceNormal(faceIndex);
    int[] ids;
    double[] w = Weights(faceIndex, t0, t1, t2, t3, out ids);
    double x = 0, y = 0, z = 0;
    for (int i = 0; i < 4; i++) { Vector3f n = m_normals[ids[i]]; x += w[i] * n.X; y += w[i] * n.Y; z += w[i] * n.Z; }
    return GeoMath.Unit(new Vector3d(x, y, z));
  }

  public Color ColorAt(int faceIndex, double t0, double t1, double t2, double t3)
  {
    if (faceIndex < 0 || faceIndex >= m_faces.Count || m_colors.Count != m_vertices.Count) return Color.Transparent;
    int[] ids;
    double[] w = Weights(faceIndex, t0, t1, t2, t3, out ids);
    double a = 0, r = 0, g = 0, b = 0;
    for (int i = 0; i < 4; i++) { Color c = m_colors[ids[i]]; a += w[i] * c.A; r += w[i] * c.R; g += w[i] * c.G; b += w[i] * c.B; }
    return Color.FromArgb(Byte(a), Byte(r), Byte(g), Byte(b));
  }

  static int Byte(double v)
  {
    return Math.Max(0, Math.Min(255, (int)Math.Round(v)));
  }

  /// <summary>The nearest point on the faces with its face and corner weights; null beyond maximumDistance (when positive).</summary>
  public MeshPoint ClosestMeshPoint(Point3d testPoint, double maximumDistance)
  {
    MeshPoint best = null;
    double d = double.MaxValue;
    for (int fi = 0; fi < m_faces.Count; fi++)
    {
      MeshFace f = m_faces[fi];
      int[][] tris = f.IsQuad ? new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } } : new[] { new[] { 0, 1, 2 } };
      int[] ids = { f.A, f.B, f.C, f.D };
      foreach (int[] tri in tris)
      {
        Point3d a = V(ids[tri[0]]), b = V(ids[tri[1]]), c = V(ids[tri[2]]);
        Point3d p = ClosestOnTriangle(testPoint, a, b, c);
        double dist = GeoMath.Dist(p, testPoint);
        if (dist >= d) continue;
        d = dist;
        double[] bary = Barycentric(p, a, b, c);
        double[] t = new double[4];
        for (int k = 0; k < 3; k++) t[tri[k]] += bary[k];
        if (f.IsTriangle) { t[3] = 0; }
        best = new MeshPoint(this, fi, t, p);
      }
    }
    if (best != null && maximumDistance > 0.0 && d > maximumDistance) return null;
    return best;
  }

  static double[] Barycentric(Point3d p, Point3d a, Point3d b, Point3d c)
  {
    Vector3d v0 = GeoMath.Sub(b, a), v1 = GeoMath.Sub(c, a), v2 = GeoMath.Sub(p, a);
    double d00 = GeoMath.Dot(v0, v0), d01 = GeoMath.Dot(v0, v1), d11 = GeoMath.Dot(v1, v1);
    double d20 = GeoMath.Dot(v2, v0), d21 = GeoMath.Dot(v2, v1);
    double den = d00 * d11 - d01 * d01;
    if (den == 0.0) return new[] { 1.0, 0.0, 0.0 };
    double v = (d11 * d20 - d01 * d21) / den, w = (d00 * d21 - d01 * d20) / den;
    return new[] { 1.0 - v - w, v, w };
  }

  /// <summary>Inside a closed mesh by the parity of a ray's crossings.</summary>
  public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
  {
    if (!IsClosed) return false;
    Point3d c = ClosestPoint(point);
    if (c.IsValid && GeoMath.Dist(c, point) <= tolerance) return !strictlyIn;
    Vector3d dir = GeoMath.Unit(new Vector3d(0.5773, 0.5774, 0.5775));
    int hits = 0;
    foreach (MeshFace f in m_faces)
    {
      int[][] tris = f.IsQuad ? new[] { new[] { f.A, f.B, f.C }, new[] { f.A, f.C, f.D } } : new[] { new[] { f.A, f.B, f.C } };
      foreach (int[] t in tris)
        if (RayHits(point, dir, V(t[0]), V(t[1]), V(t[2]))) hits++;
    }
    return hits % 2 == 1;
  }

  static bool RayHits(Point3d o, Vector3d d, Point3d a, Point3d b, Point3d c)
  {
    Vector3d e1 = GeoMath.Sub(b, a), e2 = GeoMath.Sub(c, a);
    Vector3d p = GeoMath.Cross(d, e2);
    double det = GeoMath.Dot(e1, p);
    if (Math.Abs(det) <= 1e-14) return false;
    Vector3d s = GeoMath.Sub(o, a);
    double u = GeoMath.Dot(s, p) / det;
    if (u < 0 || u > 1) return false;
    Vector3d q = GeoMath.Cross(s, e1);
    double v = GeoMath.Dot(d, q) / det;
    if (v < 0 || u + v > 1) return false;
    return GeoMath.Dot(e2, q) / det > 0;
  }

  /// <summary>For each vertex, whether it lies on an edge used by only one face.</summary>
  public bool[] GetNakedEdgePointStatus()
  {
    bool[] r = new bool[m_vertices.Count];
    MeshTopologyEdgeList edges = TopologyEdges;
    MeshTopologyVertexList tv = TopologyVertices;
    for (int e = 0; e < edges.Count; e++)
    {
      if (edges.GetConnectedFaces(e).Length != 1) continue;
      Rhino.IndexPair p = edges.GetTopologyVertices(e);
      foreach (int v in tv.MeshVertexIndices(p.I)) r[v] = true;
      foreach (int v in tv.MeshVertexIndices(p.J)) r[v] = true;
    }
    return r;
  }

  /// <summary>Gives every face its own vertices where neighbouring face normals differ by more than the angle.</summary>
  public void Unweld(double angleToleranceRadians, bool modifyNormals)
  {
    // angleToleranceRadians is ignored, so every face gets its own vertices. RhinoCommon splits
    // vertices only along edges whose face normals differ by at least that angle.
    List<Point3f> verts = new List<Point3f>();
    List<Color> colors = new List<Color>();
    List<Point2f> tex = new List<Point2f>();
    bool hasColors = m_colors.Count == m_vertices.Count, hasTex = m_texture.Count == m_vertices.Count;
    List<MeshFace> faces = new List<MeshFace>();
    for (int i = 0; i < m_faces.Count; i++)
    {
      MeshFace f = m_faces[i];
      int[] ids = { f.A, f.B, f.C, f.D };
      int[] n = new int[4];
      for (int k = 0; k < (f.IsQuad ? 4 : 3); k++)
      {
        n[k] = verts.Count;
        verts.Add(m_vertices[ids[k]]);
        if (hasColors) colors.Add(m_colors[ids[k]]);
        if (hasTex) tex.Add(m_texture[ids[k]]);
      }
      faces.Add(f.IsQuad ? new MeshFace(n[0], n[1], n[2], n[3]) : new MeshFace(n[0], n[1], n[2]));
    }
    m_vertices = verts;
    m_faces = faces;
    m_colors = hasColors ? colors : new List<Color>();
    m_texture = hasTex ? tex : new List<Point2f>();
    m_normals.Clear();
    if (modifyNormals) Normals.ComputeNormals();
  }

  /// <summary>The pieces of the mesh whose faces do not touch each other.</summary>
  public Mesh[] SplitDisjointPieces()
  {
    List<Mesh> pieces = new List<Mesh>();
    bool[] done = new bool[m_faces.Count];
    MeshFaceList faces = Faces;
    for (int i = 0; i < m_faces.Count; i++)
    {
      if (done[i]) continue;
      List<int> group = new List<int> { i };
      group.AddRange(faces.GetConnectedFaces(i));
      foreach (int f in group) done[f] = true;
      Mesh m = DuplicateMesh();
      HashSet<int> keep = new HashSet<int>(group);
      List<int> drop = new List<int>();
      for (int f = 0; f < m_faces.Count; f++) if (!keep.Contains(f)) drop.Add(f);
      m.Faces.DeleteFaces(drop, true);
      pieces.Add(m);
    }
    return pieces.ToArray();
  }

  // Mesh reduction, collapsing and outlines need the host's kernel: they fail here.
  public bool Reduce(int desiredPolygonCount, bool allowDistortion, int accuracy, bool normalizeSize, System.Threading.CancellationToken cancelToken, IProgress<double> progress, out string problemDescription) { problemDescription = null; return false; }
  public int CollapseFacesByArea(double lessThanArea, double greaterThanArea) { return 0; }
  public int CollapseFacesByEdgeLength(bool bGreaterThan, double edgeLength) { return 0; }
  public int CollapseFacesByByAspectRatio(double aspectRatio) { return 0; }
  public Polyline[] GetOutlines(Plane plane) { return null; }

  /// <summary>A grid of xCount by yCount quads over the rectangle of the plane.</summary>
  public static Mesh CreateFromPlane(Plane plane, Interval xInterval, Interval yInterval, int xCount, int yCount)
  {
    if (xCount < 1 || yCount < 1 || !plane.IsValid) return null;
    Mesh m = new Mesh();
    for (int j = 0; j <= yCount; j++)
      for (int i = 0; i <= xCount; i++)
      {
        m.Vertices.Add(plane.PointAt(xInterval.ParameterAt((double)i / xCount), yInterval.ParameterAt((double)j / yCount)));
        m.m_normals.Add(new Vector3f((float)plane.ZAxis.X, (float)plane.ZAxis.Y, (float)plane.ZAxis.Z));
        m.m_texture.Add(new Point2f((double)i / xCount, (double)j / yCount));
      }
    for (int j = 0; j < yCount; j++)
      for (int i = 0; i < xCount; i++)
      {
        int a = j * (xCount + 1) + i;
        m.m_faces.Add(new MeshFace(a, a + 1, a + xCount + 2, a + xCount + 1));
      }
    return m;
  }

  /// <summary>A UV sphere: xCount segments around, yCount from pole to pole.</summary>
  public static Mesh CreateFromSphere(Sphere sphere, int xCount, int yCount)
  {
    if (xCount < 3 || yCount < 2 || sphere.Radius <= 0.0) return null;
    Plane pl = sphere.EquitorialPlane;
    double r = sphere.Radius;
    Mesh m = new Mesh();
    m.Vertices.Add(pl.Origin - pl.ZAxis * r);
    for (int j = 1; j < yCount; j++)
    {
      double lat = -Math.PI / 2 + Math.PI * j / yCount;
      for (int i = 0; i < xCount; i++)
      {
        double lon = 2 * Math.PI * i / xCount;
        m.Vertices.Add(pl.PointAt(r * Math.Cos(lat) * Math.Cos(lon), r * Math.Cos(lat) * Math.Sin(lon), r * Math.Sin(lat)));
      }
    }
    m.Vertices.Add(pl.Origin + pl.ZAxis * r);
    int top = m.m_vertices.Count - 1;
    for (int i = 0; i < xCount; i++)
      m.m_faces.Add(new MeshFace(0, 1 + (i + 1) % xCount, 1 + i));
    for (int j = 0; j < yCount - 2; j++)
      for (int i = 0; i < xCount; i++)
      {
        int a = 1 + j * xCount + i, b = 1 + j * xCount + (i + 1) % xCount;
        m.m_faces.Add(new MeshFace(a, b, b + xCount, a + xCount));
      }
    int last = 1 + (yCount - 2) * xCount;
    for (int i = 0; i < xCount; i++)
      m.m_faces.Add(new MeshFace(last + i, last + (i + 1) % xCount, top));
    m.Normals.ComputeNormals();
    return m;
  }

  // Kernel operations of the host: they fail here as a failed call does.
  public static Mesh[] CreateFromBrep(Brep brep) { return null; }
  public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) { return null; }
  public static Mesh CreateFromPlanarBoundary(Curve boundary, MeshingParameters parameters) { return null; }
  public static Mesh[] CreateBooleanUnion(IEnumerable<Mesh> meshes) { return null; }
  public static Mesh[] CreateBooleanIntersection(IEnumerable<Mesh> firstSet, IEnumerable<Mesh> secondSet) { return null; }
  public static Mesh[] CreateBooleanDifference(IEnumerable<Mesh> firstSet, IEnumerable<Mesh> secondSet) { return null; }
  // Offsetting to a solid is the host kernel's work: it fails here.
  public Mesh Offset(double distance, bool solidify) { return null; }

  /// <summary>
  /// Splitting always gives null in this stub, unlike RhinoCommon, which returns the pieces of the
  /// mesh.
  /// </summary>
  public Mesh[] Split(Plane plane) { return null; }
  public Mesh[] Split(IEnumerable<Mesh> meshes) { return null; }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    foreach (Point3f p in m_vertices) yield return new Point3d(p.X, p.Y, p.Z);
  }

  internal override bool TransformHeld(Transform xform)
  {
    for (int i = 0; i < m_vertices.Count; i++)
    {
      Point3d p = GeoMath.Apply(xform, V(i));
      m_vertices[i] = new Point3f((float)p.X, (float)p.Y, (float)p.Z);
    }
    if (m_normals.Count > 0 || m_face_normals.Count > 0)
    {
      bool had = m_normals.Count > 0, hadFace = m_face_normals.Count > 0;
      m_normals.Clear();
      m_face_normals.Clear();
      if (had) Normals.ComputeNormals();
      if (hadFace) FaceNormals.ComputeFaceNormals();
    }
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    for (int i = 0; i < m_vertices.Count; i++)
    {
      Point3d p = morph.MorphPoint(V(i));
      m_vertices[i] = new Point3f((float)p.X, (float)p.Y, (float)p.Z);
    }
    bool had = m_normals.Count > 0, hadFace = m_face_normals.Count > 0;
    m_normals.Clear();
    m_face_normals.Clear();
    if (had) Normals.ComputeNormals();
    if (hadFace) FaceNormals.ComputeFaceNormals();
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    Mesh m = new Mesh();
    m.m_vertices.AddRange(m_vertices);
    m.m_faces.AddRange(m_faces);
    m.m_normals.AddRange(m_normals);
    m.m_face_normals.AddRange(m_face_normals);
    m.m_colors.AddRange(m_colors);
    m.m_texture.AddRange(m_texture);
    return m;
  }

  /// <summary>Unit normal of a face (Newell's method over its corners).</summary>
  internal Vector3d FaceNormal(int index)
  {
    MeshFace f = m_faces[index];
    int[] ids = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
    double x = 0, y = 0, z = 0;
    for (int i = 0; i < ids.Length; i++)
    {
      Point3f a = m_vertices[ids[i]], b = m_vertices[ids[(i + 1) % ids.Length]];
      x += (a.Y - b.Y) * (a.Z + b.Z);
      y += (a.Z - b.Z) * (a.X + b.X);
      z += (a.X - b.X) * (a.Y + b.Y);
    }
    return GeoMath.Unit(new Vector3d(x, y, z));
  }

  /// <summary>Area of a face (its two triangles for a quad).</summary>
  internal double FaceArea(int index)
  {
    MeshFace f = m_faces[index];
    double a = GeoMath.Len(GeoMath.Cross(GeoMath.Sub(V(f.B), V(f.A)), GeoMath.Sub(V(f.C), V(f.A)))) / 2.0;
    if (f.IsQuad) a += GeoMath.Len(GeoMath.Cross(GeoMath.Sub(V(f.C), V(f.A)), GeoMath.Sub(V(f.D), V(f.A)))) / 2.0;
    return a;
  }
}
