// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshFaceNormalList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The face normals of a mesh.</summary>
public class MeshFaceNormalList : IEnumerable<Vector3f>
{
  readonly Mesh m_mesh;

  internal MeshFaceNormalList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<Vector3f> L { get { return m_mesh.m_face_normals; } }

  public int Count { get { return L.Count; } }

  public Vector3f this[int index]
  {
    get { return L[index]; }
  }

  public void Clear() { L.Clear(); }

  public bool ComputeFaceNormals()
  {
    L.Clear();
    for (int i = 0; i < m_mesh.m_faces.Count; i++)
    {
      Vector3d n = m_mesh.FaceNormal(i);
      L.Add(new Vector3f((float)n.X, (float)n.Y, (float)n.Z));
    }
    return true;
  }

  public IEnumerator<Vector3f> GetEnumerator() { return L.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
