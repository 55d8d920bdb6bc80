// Plain stand-in of the host's API type Rhino.Geometry.Collections.BrepTrimList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The trims of a Brep.</summary>
public class BrepTrimList : IEnumerable<BrepTrim>
{
  readonly List<BrepTrim> m_trims = new List<BrepTrim>();

  internal BrepTrimList(Brep brep)
  {
    int index = 0;
    for (int f = 0; f < brep.m_face_edges.Count; f++)
      for (int p = 0; p < brep.m_face_edges[f].Count; p++, index++)
        m_trims.Add(new BrepTrim(brep, f, p, index));
  }

  public BrepTrim this[int index] { get { return m_trims[index]; } }

  public IEnumerator<BrepTrim> GetEnumerator()
  {
    return m_trims.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
