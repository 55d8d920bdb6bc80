// Plain stand-in of the host's API type Rhino.Geometry.BrepTrim, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>
/// The use of an edge by the loop of a face: a curve in the face's parameter space (x = u,
/// y = v). Faces are untrimmed here, so trims run along the sides of the face's domain; the
/// trim's domain is its edge's domain.
/// </summary>
[Serializable]
public class BrepTrim : Curve
{
  readonly Brep m_brep;
  readonly int m_face, m_position, m_index;

  internal BrepTrim(Brep brep, int face, int position, int index)
  {
    m_brep = brep;
    m_face = face;
    m_position = position;
    m_index = index;
  }

  public BrepFace Face { get { return new BrepFace(m_brep, m_face); } }

  Surface S { get { return m_brep.m_faces[m_face]; } }
  Curve EdgeCurve { get { return m_brep.m_edges[m_brep.m_face_edges[m_face][m_position]]; } }

  /// <summary>The side of the face's domain as a 2d line.</summary>
  LineCurve UV
  {
    get
    {
      Interval du = S.Domain(0), dv = S.Domain(1);
      Point3d[] c = { new Point3d(du.T0, dv.T0, 0), new Point3d(du.T1, dv.T0, 0), new Point3d(du.T1, dv.T1, 0), new Point3d(du.T0, dv.T1, 0) };
      int side = m_brep.m_face_sides[m_face][m_position];
      LineCurve l = new LineCurve(c[side], c[(side + 1) % 4]);
      l.Domain = EdgeCurve.Domain;
      return l;
    }
  }

  /// <summary>Whether the edge runs against the trim's direction.</summary>
  public bool IsReversed()
  {
    Point3d start = UV.PointAtStart;
    Point3d onFace = S.PointAt(start.X, start.Y);
    return GeoMath.Dist(onFace, EdgeCurve.PointAtStart) > GeoMath.Dist(onFace, EdgeCurve.PointAtEnd);
  }

  /// <summary>The trim parameter at the same place as the edge parameter.</summary>
  public bool GetTrimParameter(double edgeParameter, out double trimParameter)
  {
    Interval d = EdgeCurve.Domain;
    trimParameter = IsReversed() ? d.T0 + d.T1 - edgeParameter : edgeParameter;
    return d.IncludesParameter(edgeParameter);
  }

  public override Interval Domain { get { return EdgeCurve.Domain; } set { } }
  public override Point3d PointAt(double t) { return UV.PointAt(t); }
  internal override Vector3d FirstDerivative(double t) { return UV.FirstDerivative(t); }

  internal override IEnumerable<Point3d> HeldPoints() { return UV.HeldPoints(); }
  internal override bool TransformHeld(Transform xform) { return false; }
  internal override GeometryBase DuplicateCore() { return UV.Duplicate(); }
}
