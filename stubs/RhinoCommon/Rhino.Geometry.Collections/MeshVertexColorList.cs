// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshVertexColorList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The vertex colours of a mesh.</summary>
public class MeshVertexColorList : IEnumerable<Color>
{
  readonly Mesh m_mesh;

  internal MeshVertexColorList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<Color> L { get { return m_mesh.m_colors; } }

  public int Count
  {
    get { return L.Count; }
  }

  public Color this[int index]
  {
    get { return L[index]; }
    set { L[index] = value; }
  }

  public int Add(Color color)
  {
    L.Add(color);
    return L.Count - 1;
  }

  public bool SetColor(int index, Color color)
  {
    if (index < 0 || index >= L.Count) return false;
    L[index] = color;
    return true;
  }

  /// <summary>Gives every vertex the same colour.</summary>
  public bool CreateMonotoneMesh(Color baseColor)
  {
    L.Clear();
    for (int i = 0; i < m_mesh.m_vertices.Count; i++) L.Add(baseColor);
    return true;
  }

  public void Clear() { L.Clear(); }

  public IEnumerator<Color> GetEnumerator() { return L.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
