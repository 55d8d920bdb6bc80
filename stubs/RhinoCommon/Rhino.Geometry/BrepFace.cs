// Plain stand-in of the host's API type Rhino.Geometry.BrepFace, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A face of a Brep: evaluates through the face's surface, flipped when reversed.</summary>
[Serializable]
public class BrepFace : Surface
{
  readonly Brep m_brep;
  readonly int m_index;

  internal BrepFace(Brep brep, int index)
  {
    m_brep = brep;
    m_index = index;
  }

  Surface S { get { return m_brep.m_faces[m_index]; } }

  public int SurfaceIndex { get { return m_index; } }

  public bool OrientationIsReversed
  {
    get { return m_brep.m_reversed[m_index]; }
  }

  public override bool IsValid { get { return S.IsValid; } }
  public override Interval Domain(int direction) { return S.Domain(direction); }
  internal override void SetDomainCore(int direction, Interval domain) { S.SetDomain(direction, domain); }
  public override int Degree(int direction) { return S.Degree(direction); }
  public override Point3d PointAt(double u, double v) { return S.PointAt(u, v); }

  public override Vector3d NormalAt(double u, double v)
  {
    Vector3d n = S.NormalAt(u, v);
    return OrientationIsReversed ? new Vector3d(-n.X, -n.Y, -n.Z) : n;
  }

  public override bool ClosestPoint(Point3d testPoint, out double u, out double v)
  {
    return S.ClosestPoint(testPoint, out u, out v);
  }

  public override NurbsSurface ToNurbsSurface() { return S.ToNurbsSurface(); }
  internal override Curve BoundaryCurve(int side) { return S.BoundaryCurve(side); }

  public Surface DuplicateSurface() { return (Surface)S.Duplicate(); }

  public Brep DuplicateFace(bool duplicateMeshes)
  {
    Brep b = Brep.CreateFromSurface(S);
    if (b != null) b.m_reversed[0] = OrientationIsReversed;
    return b;
  }

  public int[] AdjacentEdges()
  {
    return m_brep.m_face_edges[m_index].ToArray();
  }

  public int[] AdjacentFaces()
  {
    List<int> r = new List<int>();
    foreach (int e in m_brep.m_face_edges[m_index])
      foreach (int f in m_brep.m_edge_faces[e])
        if (f != m_index && !r.Contains(f)) r.Add(f);
    return r.ToArray();
  }

  /// <summary>Untrimmed faces: inside the domain is on the face.</summary>
  public PointFaceRelation IsPointOnFace(double u, double v)
  {
    Interval du = Domain(0), dv = Domain(1);
    if (u < du.Min || u > du.Max || v < dv.Min || v > dv.Max) return PointFaceRelation.Exterior;
    if (u == du.Min || u == du.Max || v == dv.Min || v == dv.Max) return PointFaceRelation.Boundary;
    return PointFaceRelation.Interior;
  }

  public Rhino.Geometry.Collections.BrepLoopList Loops
  {
    get { return new Rhino.Geometry.Collections.BrepLoopList(m_brep, m_index); }
  }

  public override int SpanCount(int direction) { return S.SpanCount(direction); }

  /// <summary>Faces are untrimmed here, so the iso curve is the surface's own.</summary>
  public Curve[] TrimAwareIsoCurve(int direction, double constantParameter)
  {
    Curve c = IsoCurve(direction, constantParameter);
    return c == null ? new Curve[0] : new Curve[] { c };
  }

  public bool IsSurface { get { return true; } }

  /// <summary>Splitting a face by curves needs the host's kernel.</summary>
  public Brep Split(IEnumerable<Curve> curves, double tolerance) { return null; }

  internal override IEnumerable<Point3d> HeldPoints() { return S.HeldPoints(); }
  internal override bool TransformHeld(Transform xform) { return S.Transform(xform); }
  internal override GeometryBase DuplicateCore() { return S.Duplicate(); }
}
