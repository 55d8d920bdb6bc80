// Plain stand-in of the host's API type Rhino.Geometry.Collections.MeshTopologyEdgeList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The edges between topology vertices of a mesh, in the order the faces meet them.</summary>
public class MeshTopologyEdgeList
{
  readonly Mesh m_mesh;
  readonly MeshTopologyVertexList m_topo;
  readonly List<IndexPair> m_edges = new List<IndexPair>();
  readonly List<List<int>> m_edge_faces = new List<List<int>>();
  readonly List<List<int>> m_face_edges = new List<List<int>>();

  internal MeshTopologyEdgeList(Mesh mesh)
  {
    m_mesh = mesh;
    m_topo = new MeshTopologyVertexList(mesh);
    Dictionary<long, int> index = new Dictionary<long, int>();
    for (int fi = 0; fi < mesh.m_faces.Count; fi++)
    {
      MeshFace f = mesh.m_faces[fi];
      int[] ids = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
      List<int> fe = new List<int>();
      for (int k = 0; k < ids.Length; k++)
      {
        int a = m_topo.TopologyVertexIndex(ids[k]), b = m_topo.TopologyVertexIndex(ids[(k + 1) % ids.Length]);
        if (a == b) continue;
        long key = (long)Math.Min(a, b) * int.MaxValue + Math.Max(a, b);
        int e;
        if (!index.TryGetValue(key, out e))
        {
          e = m_edges.Count;
          index.Add(key, e);
          m_edges.Add(new IndexPair(Math.Min(a, b), Math.Max(a, b)));
          m_edge_faces.Add(new List<int>());
        }
        if (!m_edge_faces[e].Contains(fi)) m_edge_faces[e].Add(fi);
        fe.Add(e);
      }
      m_face_edges.Add(fe);
    }
  }

  public int Count { get { return m_edges.Count; } }

  public IndexPair GetTopologyVertices(int topologyEdgeIndex)
  {
    return m_edges[topologyEdgeIndex];
  }

  public Line EdgeLine(int topologyEdgeIndex)
  {
    IndexPair p = m_edges[topologyEdgeIndex];
    Point3f a = m_topo[p.I], b = m_topo[p.J];
    return new Line(new Point3d(a.X, a.Y, a.Z), new Point3d(b.X, b.Y, b.Z));
  }

  public int[] GetConnectedFaces(int topologyEdgeIndex)
  {
    return m_edge_faces[topologyEdgeIndex].ToArray();
  }

  public int[] GetEdgesForFace(int faceIndex)
  {
    return m_face_edges[faceIndex].ToArray();
  }

}
