// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepLoopList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The loops of a Brep, or of one face (faces here have one outer loop each).</summary>
public class BrepLoopList : IEnumerable<BrepLoop>
{
  readonly Brep m_brep;
  readonly int m_face;

  internal BrepLoopList(Brep brep) : this(brep, -1) { }

  internal BrepLoopList(Brep brep, int face)
  {
    m_brep = brep;
    m_face = face;
  }

  public int Count { get { return m_face < 0 ? m_brep.m_faces.Count : 1; } }

  public BrepLoop this[int index]
  {
    get
    {
      if (index < 0 || index >= Count) throw new IndexOutOfRangeException();
      return new BrepLoop(m_brep, m_face < 0 ? index : m_face);
    }
  }

  public IEnumerator<BrepLoop> GetEnumerator()
  {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
