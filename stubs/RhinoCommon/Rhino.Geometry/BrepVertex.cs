// Plain stand-in of the host's API type Rhino.Geometry.BrepVertex, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A vertex of a Brep.</summary>
[Serializable]
public class BrepVertex : Point
{
  readonly Brep m_brep;
  readonly int m_index;

  internal BrepVertex(Brep brep, int index) : base(brep.m_vertices[index])
  {
    m_brep = brep;
    m_index = index;
  }

  public override Point3d Location
  {
    get { return m_brep == null ? base.Location : m_brep.m_vertices[m_index]; }
    set { if (m_brep == null) base.Location = value; else m_brep.m_vertices[m_index] = value; }
  }

  public int[] EdgeIndices()
  {
    List<int> r = new List<int>();
    for (int e = 0; e < m_brep.m_edge_vertices.Count; e++)
      if (m_brep.m_edge_vertices[e][0] == m_index || m_brep.m_edge_vertices[e][1] == m_index) r.Add(e);
    return r.ToArray();
  }
}
