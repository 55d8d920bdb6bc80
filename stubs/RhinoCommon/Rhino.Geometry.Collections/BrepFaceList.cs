// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepFaceList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The faces of a Brep.</summary>
public class BrepFaceList : IEnumerable<BrepFace>
{
  readonly Brep m_brep;

  internal BrepFaceList(Brep brep)
  {
    m_brep = brep;
  }

  public int Count { get { return m_brep.m_faces.Count; } }

  public BrepFace this[int index]
  {
    get
    {
      if (index < 0 || index >= Count) throw new IndexOutOfRangeException();
      return new BrepFace(m_brep, index);
    }
  }

  /// <summary>
  /// Splitting faces at creases needs the host's kernel: true when no face has a crease
  /// (a NURBS face with a full-multiplicity inner knot), false otherwise.
  /// </summary>
  public bool SplitKinkyFaces()
  {
    foreach (Surface s in m_brep.m_faces)
    {
      NurbsSurface n = s as NurbsSurface;
      if (n != null && (n.HasKink(0) || n.HasKink(1))) return false;
    }
    return true;
  }

  public IEnumerator<BrepFace> GetEnumerator()
  {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
