// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshTopologyVertexList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The topology vertices of a mesh: mesh vertices at the same location count as one.</summary>
public class MeshTopologyVertexList : IEnumerable<Point3f>
{
  readonly Mesh m_mesh;
  internal readonly int[] m_topo_of_vertex;
  internal readonly List<List<int>> m_vertices_of_topo = new List<List<int>>();

  internal MeshTopologyVertexList(Mesh mesh)
  {
    m_mesh = mesh;
    m_topo_of_vertex = new int[mesh.m_vertices.Count];
    Dictionary<Point3f, int> seen = new Dictionary<Point3f, int>();
    for (int i = 0; i < mesh.m_vertices.Count; i++)
    {
      int t;
      if (!seen.TryGetValue(mesh.m_vertices[i], out t))
      {
        t = m_vertices_of_topo.Count;
        seen.Add(mesh.m_vertices[i], t);
        m_vertices_of_topo.Add(new List<int>());
      }
      m_topo_of_vertex[i] = t;
      m_vertices_of_topo[t].Add(i);
    }
  }

  public int Count { get { return m_vertices_of_topo.Count; } }

  public Point3f this[int topologyVertexIndex]
  {
    get { return m_mesh.m_vertices[m_vertices_of_topo[topologyVertexIndex][0]]; }
  }

  public int TopologyVertexIndex(int vertexIndex)
  {
    return m_topo_of_vertex[vertexIndex];
  }

  public int[] MeshVertexIndices(int topologyVertexIndex)
  {
    return m_vertices_of_topo[topologyVertexIndex].ToArray();
  }

  public IEnumerator<Point3f> GetEnumerator()
  {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
