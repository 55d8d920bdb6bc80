// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshVertexList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The vertices of a mesh (a view on the mesh's own list).</summary>
public class MeshVertexList : IEnumerable<Point3f>
{
  readonly Mesh m_mesh;

  internal MeshVertexList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<Point3f> L { get { return m_mesh.m_vertices; } }

  public int Count
  {
    get { return L.Count; }
  }

  public Point3f this[int index]
  {
    get { return L[index]; }
    set { L[index] = value; }
  }

  public int Add(float x, float y, float z)
  {
    L.Add(new Point3f(x, y, z));
    return L.Count - 1;
  }

  public int Add(double x, double y, double z)
  {
    return Add((float)x, (float)y, (float)z);
  }

  public int Add(Point3d vertex)
  {
    return Add(vertex.X, vertex.Y, vertex.Z);
  }

  bool SetVertex(int index, float x, float y, float z)
  {
    // Setting the vertex one past the end appends it, so a list can be filled by index.
    if (index == L.Count) { L.Add(new Point3f(x, y, z)); return true; }
    if (index < 0 || index >= L.Count) return false;
    L[index] = new Point3f(x, y, z);
    return true;
  }

  public bool SetVertex(int index, Point3d vertex)
  {
    return SetVertex(index, (float)vertex.X, (float)vertex.Y, (float)vertex.Z);
  }

  /// <summary>Removes the vertices; faces using them go too, the others are renumbered.</summary>
  public bool Remove(IEnumerable<int> indices, bool shrinkFaces)
  {
    // shrinkFaces is ignored here: every face using a removed vertex is dropped, while RhinoCommon
    // turns such quads into triangles when it is true.
    HashSet<int> gone = new HashSet<int>(indices);
    foreach (int i in gone)
      if (i < 0 || i >= L.Count) return false;
    int[] map = new int[L.Count];
    int n = 0;
    for (int i = 0; i < map.Length; i++) map[i] = gone.Contains(i) ? -1 : n++;
    List<MeshFace> faces = new List<MeshFace>();
    foreach (MeshFace f in m_mesh.m_faces)
    {
      if (map[f.A] < 0 || map[f.B] < 0 || map[f.C] < 0 || map[f.D] < 0) continue;
      faces.Add(new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D]));
    }
    m_mesh.m_faces.Clear();
    m_mesh.m_faces.AddRange(faces);
    m_mesh.m_face_normals.Clear();
    Keep(L, map);
    if (m_mesh.m_normals.Count == map.Length) Keep(m_mesh.m_normals, map);
    if (m_mesh.m_colors.Count == map.Length) Keep(m_mesh.m_colors, map);
    if (m_mesh.m_texture.Count == map.Length) Keep(m_mesh.m_texture, map);
    return true;
  }

  static void Keep<T>(List<T> list, int[] map)
  {
    List<T> kept = new List<T>();
    for (int i = 0; i < map.Length && i < list.Count; i++)
      if (map[i] >= 0) kept.Add(list[i]);
    list.Clear();
    list.AddRange(kept);
  }

  /// <summary>Removes the vertices no face uses; returns how many went.</summary>
  public int CullUnused()
  {
    bool[] used = new bool[L.Count];
    foreach (MeshFace f in m_mesh.m_faces)
    {
      used[f.A] = used[f.B] = used[f.C] = used[f.D] = true;
    }
    List<int> unused = new List<int>();
    for (int i = 0; i < used.Length; i++)
      if (!used[i]) unused.Add(i);
    if (unused.Count > 0) Remove(unused, false);
    return unused.Count;
  }

  /// <summary>Vertices sharing a face edge with the vertex.</summary>
  public int[] GetConnectedVertices(int vertexIndex)
  {
    List<int> r = new List<int>();
    foreach (MeshFace f in m_mesh.m_faces)
    {
      int[] ids = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
      for (int i = 0; i < ids.Length; i++)
      {
        if (ids[i] != vertexIndex) continue;
        int prev = ids[(i + ids.Length - 1) % ids.Length], next = ids[(i + 1) % ids.Length];
        if (!r.Contains(prev)) r.Add(prev);
        if (!r.Contains(next)) r.Add(next);
      }
    }
    return r.ToArray();
  }

  public Point3d[] ToPoint3dArray()
  {
    Point3d[] r = new Point3d[L.Count];
    for (int i = 0; i < r.Length; i++) r[i] = m_mesh.V(i);
    return r;
  }

  public IEnumerator<Point3f> GetEnumerator()
  {
    return L.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
