// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepVertexList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The vertices of a Brep.</summary>
public class BrepVertexList : IEnumerable<BrepVertex>
{
  readonly Brep m_brep;

  internal BrepVertexList(Brep brep)
  {
    m_brep = brep;
  }

  public int Count { get { return m_brep.m_vertices.Count; } }

  public BrepVertex this[int index]
  {
    get
    {
      if (index < 0 || index >= Count) throw new IndexOutOfRangeException();
      return new BrepVertex(m_brep, index);
    }
  }

  public IEnumerator<BrepVertex> GetEnumerator()
  {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
