// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshFaceList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The faces of a mesh (a view on the mesh's own list).</summary>
public class MeshFaceList : IEnumerable<MeshFace>
{
  readonly Mesh m_mesh;

  internal MeshFaceList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<MeshFace> L { get { return m_mesh.m_faces; } }

  public int Count { get { return L.Count; } }

  public MeshFace this[int index]
  {
    get { return L[index]; }
  }

  public int QuadCount
  {
    get
    {
      int n = 0;
      foreach (MeshFace f in L) if (f.IsQuad) n++;
      return n;
    }
  }

  public int TriangleCount { get { return L.Count - QuadCount; } }

  public int AddFace(MeshFace face)
  {
    L.Add(face);
    return L.Count - 1;
  }

  public int AddFace(int vertex1, int vertex2, int vertex3)
  {
    return AddFace(new MeshFace(vertex1, vertex2, vertex3));
  }

  public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4)
  {
    return AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
  }

  public bool SetFace(int index, MeshFace face)
  {
    // Setting the face one past the end appends it, so a list can be filled by index.
    if (index == L.Count) { L.Add(face); return true; }
    if (index < 0 || index >= L.Count) return false;
    L[index] = face;
    return true;
  }

  public bool SetFace(int index, int vertex1, int vertex2, int vertex3)
  {
    return SetFace(index, new MeshFace(vertex1, vertex2, vertex3));
  }

  public MeshFace GetFace(int index)
  {
    return L[index];
  }

  /// <summary>Longest edge over shortest edge of the face.</summary>
  public double GetFaceAspectRatio(int index)
  {
    MeshFace f = L[index];
    int[] ids = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
    double lo = double.MaxValue, hi = 0.0;
    for (int i = 0; i < ids.Length; i++)
    {
      double d = GeoMath.Dist(m_mesh.V(ids[i]), m_mesh.V(ids[(i + 1) % ids.Length]));
      lo = Math.Min(lo, d);
      hi = Math.Max(hi, d);
    }
    return lo <= 0.0 ? double.MaxValue : hi / lo;
  }

  public int DeleteFaces(IEnumerable<int> faceIndexes)
  {
    return DeleteFaces(faceIndexes, true);
  }

  public int DeleteFaces(IEnumerable<int> faceIndexes, bool compact)
  {
    HashSet<int> gone = new HashSet<int>();
    foreach (int i in faceIndexes)
      if (i >= 0 && i < L.Count) gone.Add(i);
    List<MeshFace> kept = new List<MeshFace>();
    List<Vector3f> keptNormals = new List<Vector3f>();
    bool normals = m_mesh.m_face_normals.Count == L.Count;
    for (int i = 0; i < L.Count; i++)
    {
      if (gone.Contains(i)) continue;
      kept.Add(L[i]);
      if (normals) keptNormals.Add(m_mesh.m_face_normals[i]);
    }
    L.Clear();
    L.AddRange(kept);
    m_mesh.m_face_normals.Clear();
    if (normals) m_mesh.m_face_normals.AddRange(keptNormals);
    if (compact) m_mesh.Vertices.CullUnused();
    return gone.Count;
  }

  /// <summary>Splits every quad into two triangles along its shorter diagonal.</summary>
  public bool ConvertQuadsToTriangles()
  {
    List<MeshFace> r = new List<MeshFace>();
    bool any = false;
    foreach (MeshFace f in L)
    {
      if (f.IsTriangle) { r.Add(f); continue; }
      any = true;
      if (GeoMath.Dist(m_mesh.V(f.A), m_mesh.V(f.C)) <= GeoMath.Dist(m_mesh.V(f.B), m_mesh.V(f.D)))
      {
        r.Add(new MeshFace(f.A, f.B, f.C));
        r.Add(new MeshFace(f.A, f.C, f.D));
      }
      else
      {
        r.Add(new MeshFace(f.A, f.B, f.D));
        r.Add(new MeshFace(f.B, f.C, f.D));
      }
    }
    L.Clear();
    L.AddRange(r);
    if (any) m_mesh.m_face_normals.Clear();
    return any;
  }

  public bool ConvertTrianglesToQuads(double angleToleranceRadians, double minimumDiagonalLengthRatio)
  {
    return false;
  }

  /// <summary>Removes faces with repeated or invalid vertex indices; returns how many went.</summary>
  public int CullDegenerateFaces()
  {
    List<int> bad = new List<int>();
    for (int i = 0; i < L.Count; i++)
    {
      MeshFace f = L[i];
      if (!f.IsValid(m_mesh.m_vertices.Count) || m_mesh.FaceArea(i) <= 0.0) bad.Add(i);
    }
    DeleteFaces(bad, false);
    return bad.Count;
  }

  /// <summary>Faces sharing a topology edge with the face.</summary>
  public int[] AdjacentFaces(int faceIndex)
  {
    MeshTopologyEdgeList edges = m_mesh.TopologyEdges;
    List<int> r = new List<int>();
    foreach (int e in edges.GetEdgesForFace(faceIndex))
      foreach (int f in edges.GetConnectedFaces(e))
        if (f != faceIndex && !r.Contains(f)) r.Add(f);
    return r.ToArray();
  }

  /// <summary>All faces reachable from the face across shared edges.</summary>
  internal int[] GetConnectedFaces(int faceIndex)
  {
    MeshTopologyEdgeList edges = m_mesh.TopologyEdges;
    List<int> r = new List<int>();
    HashSet<int> seen = new HashSet<int> { faceIndex };
    Queue<int> todo = new Queue<int>();
    todo.Enqueue(faceIndex);
    while (todo.Count > 0)
    {
      int f = todo.Dequeue();
      foreach (int e in edges.GetEdgesForFace(f))
        foreach (int g in edges.GetConnectedFaces(e))
          if (seen.Add(g)) { r.Add(g); todo.Enqueue(g); }
    }
    return r.ToArray();
  }

  /// <summary>
  /// The face and the faces reachable from it across shared edges where the angle between the two
  /// face normals is at most the angle (greater than it when greaterThanAngle).
  /// </summary>
  public int[] GetConnectedFaces(int faceIndex, double angleRadians, bool greaterThanAngle)
  {
    MeshTopologyEdgeList edges = m_mesh.TopologyEdges;
    List<int> r = new List<int> { faceIndex };
    HashSet<int> seen = new HashSet<int> { faceIndex };
    Queue<int> todo = new Queue<int>();
    todo.Enqueue(faceIndex);
    while (todo.Count > 0)
    {
      int f = todo.Dequeue();
      Vector3d nf = m_mesh.FaceNormal(f);
      foreach (int e in edges.GetEdgesForFace(f))
        foreach (int g in edges.GetConnectedFaces(e))
        {
          if (seen.Contains(g)) continue;
          double angle = Vector3d.VectorAngle(nf, m_mesh.FaceNormal(g));
          if (greaterThanAngle ? angle <= angleRadians : angle > angleRadians) continue;
          seen.Add(g); r.Add(g); todo.Enqueue(g);
        }
    }
    return r.ToArray();
  }

  /// <summary>
  /// The start face and the faces reached from it across welded edges (edges whose two faces
  /// share the vertex indices); non-manifold edges stop it too when asked.
  /// </summary>
  public int[] GetConnectedFacesToEdges(int startFaceIndex, bool treatNonmanifoldLikeUnwelded)
  {
    MeshTopologyEdgeList edges = m_mesh.TopologyEdges;
    List<int> r = new List<int> { startFaceIndex };
    HashSet<int> seen = new HashSet<int> { startFaceIndex };
    Queue<int> todo = new Queue<int>();
    todo.Enqueue(startFaceIndex);
    while (todo.Count > 0)
    {
      int f = todo.Dequeue();
      foreach (int e in edges.GetEdgesForFace(f))
      {
        int[] fs = edges.GetConnectedFaces(e);
        if (treatNonmanifoldLikeUnwelded && fs.Length > 2) continue;
        foreach (int g in fs)
          if (!seen.Contains(g) && SharedVertices(f, g) >= 2)
          {
            seen.Add(g);
            r.Add(g);
            todo.Enqueue(g);
          }
      }
    }
    return r.ToArray();
  }

  int SharedVertices(int a, int b)
  {
    MeshFace fa = L[a], fb = L[b];
    HashSet<int> va = new HashSet<int> { fa.A, fa.B, fa.C, fa.D };
    HashSet<int> vb = new HashSet<int> { fb.A, fb.B, fb.C, fb.D };
    va.IntersectWith(vb);
    return va.Count;
  }

  public IEnumerator<MeshFace> GetEnumerator()
  {
    return L.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
