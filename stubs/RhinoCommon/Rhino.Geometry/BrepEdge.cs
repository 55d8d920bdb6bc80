// Plain stand-in of the host's API type Rhino.Geometry.BrepEdge, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>An edge of a Brep: evaluates through its edge curve.</summary>
[Serializable]
public class BrepEdge : Curve
{
  readonly Brep m_brep;
  readonly int m_index;

  internal BrepEdge(Brep brep, int index)
  {
    m_brep = brep;
    m_index = index;
  }

  Curve C { get { return m_brep.m_edges[m_index]; } }

  public int EdgeIndex { get { return m_index; } }
  public BrepVertex StartVertex { get { return new BrepVertex(m_brep, m_brep.m_edge_vertices[m_index][0]); } }

  public EdgeAdjacency Valence
  {
    get
    {
      int n = m_brep.m_edge_faces[m_index].Count;
      return n == 0 ? EdgeAdjacency.None : n == 1 ? EdgeAdjacency.Naked : n == 2 ? EdgeAdjacency.Interior : EdgeAdjacency.NonManifold;
    }
  }

  public int[] AdjacentFaces()
  {
    return m_brep.m_edge_faces[m_index].ToArray();
  }

  public int[] TrimIndices()
  {
    List<int> r = new List<int>();
    int t = 0;
    foreach (List<int> loop in m_brep.m_face_edges)
      foreach (int e in loop)
      {
        if (e == m_index) r.Add(t);
        t++;
      }
    return r.ToArray();
  }

  public int TrimCount { get { return TrimIndices().Length; } }

  public override bool IsValid { get { return C.IsValid; } }
  public override Interval Domain { get { return C.Domain; } set { C.Domain = value; } }
  public override int Degree { get { return C.Degree; } }
  public override Point3d PointAt(double t) { return C.PointAt(t); }
  internal override Vector3d FirstDerivative(double t) { return C.FirstDerivative(t); }
  internal override double[] SpanParameters() { return C.SpanParameters(); }
  public override bool ClosestPoint(Point3d testPoint, out double t) { return C.ClosestPoint(testPoint, out t); }
  public override bool TryGetPolyline(out Polyline polyline) { return C.TryGetPolyline(out polyline); }
  public override Curve Trim(double t0, double t1) { return C.Trim(t0, t1); }
  public override NurbsCurve ToNurbsCurve() { return C.ToNurbsCurve(); }

  internal override IEnumerable<Point3d> HeldPoints() { return C.HeldPoints(); }
  internal override bool TransformHeld(Transform xform) { return C.Transform(xform); }
  internal override GeometryBase DuplicateCore() { return C.Duplicate(); }
}
