// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshVertexNormalList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The vertex normals of a mesh.</summary>
public class MeshVertexNormalList : IEnumerable<Vector3f>
{
  readonly Mesh m_mesh;

  internal MeshVertexNormalList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<Vector3f> L { get { return m_mesh.m_normals; } }

  public int Count { get { return L.Count; } }

  public Vector3f this[int index]
  {
    get { return L[index]; }
  }

  public int Add(float x, float y, float z)
  {
    L.Add(new Vector3f(x, y, z));
    return L.Count - 1;
  }

  public int Add(double x, double y, double z) { return Add((float)x, (float)y, (float)z); }
  public int Add(Vector3d normal) { return Add(normal.X, normal.Y, normal.Z); }

  bool SetNormal(int index, float x, float y, float z)
  {
    if (index < 0 || index >= L.Count) return false;
    L[index] = new Vector3f(x, y, z);
    return true;
  }

  public bool SetNormal(int index, Vector3d normal) { return SetNormal(index, (float)normal.X, (float)normal.Y, (float)normal.Z); }

  public void Clear() { L.Clear(); }

  /// <summary>Each vertex normal is the area-weighted mean of the normals of its faces.</summary>
  public bool ComputeNormals()
  {
    int n = m_mesh.m_vertices.Count;
    if (m_mesh.m_faces.Count == 0) return false;
    double[] x = new double[n], y = new double[n], z = new double[n];
    for (int i = 0; i < m_mesh.m_faces.Count; i++)
    {
      MeshFace f = m_mesh.m_faces[i];
      Vector3d fn = m_mesh.FaceNormal(i);
      double a = m_mesh.FaceArea(i);
      int[] ids = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
      foreach (int v in ids) { x[v] += fn.X * a; y[v] += fn.Y * a; z[v] += fn.Z * a; }
    }
    L.Clear();
    for (int i = 0; i < n; i++)
    {
      Vector3d v = GeoMath.Unit(new Vector3d(x[i], y[i], z[i]));
      L.Add(new Vector3f((float)v.X, (float)v.Y, (float)v.Z));
    }
    return true;
  }

  public IEnumerator<Vector3f> GetEnumerator() { return L.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
