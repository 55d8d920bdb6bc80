// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepEdgeList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The edges of a Brep.</summary>
public class BrepEdgeList : IEnumerable<BrepEdge>
{
  readonly Brep m_brep;

  internal BrepEdgeList(Brep brep)
  {
    m_brep = brep;
  }

  public int Count { get { return m_brep.m_edges.Count; } }

  public BrepEdge this[int index]
  {
    get
    {
      if (index < 0 || index >= Count) throw new IndexOutOfRangeException();
      return new BrepEdge(m_brep, index);
    }
  }

  public IEnumerator<BrepEdge> GetEnumerator()
  {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
