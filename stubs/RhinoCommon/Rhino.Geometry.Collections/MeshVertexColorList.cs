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
    set
    {
      while (L.Count > value) L.RemoveAt(L.Count - 1);
      while (L.Count < value) L.Add(Color.Black);
    }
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

  public int Add(int red, int green, int blue) { return Add(Color.FromArgb(red, green, blue)); }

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
