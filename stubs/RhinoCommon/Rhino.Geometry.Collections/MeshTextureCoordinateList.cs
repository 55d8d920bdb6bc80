// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshTextureCoordinateList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The texture coordinates of a mesh.</summary>
public class MeshTextureCoordinateList : IEnumerable<Point2f>
{
  readonly Mesh m_mesh;

  internal MeshTextureCoordinateList(Mesh mesh)
  {
    m_mesh = mesh;
  }

  List<Point2f> L { get { return m_mesh.m_texture; } }

  public int Count { get { return L.Count; } }

  public Point2f this[int index]
  {
    get { return L[index]; }
    set { L[index] = value; }
  }

  public int Add(float s, float t)
  {
    L.Add(new Point2f(s, t));
    return L.Count - 1;
  }

  public int Add(double s, double t) { return Add((float)s, (float)t); }
  public int Add(Point2f tc) { L.Add(tc); return L.Count - 1; }

  public bool SetTextureCoordinate(int index, Point2f tc)
  {
    if (index < 0 || index >= L.Count) return false;
    L[index] = tc;
    return true;
  }

  public void Clear() { L.Clear(); }

  public IEnumerator<Point2f> GetEnumerator() { return L.GetEnumerator(); }
  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
