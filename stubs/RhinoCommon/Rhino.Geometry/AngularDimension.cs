// Plain stand-in of the host's API type Rhino.Geometry.AngularDimension, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>An angular dimension along an arc, its line drawn offset from the arc.</summary>
[Serializable]
public class AngularDimension : AnnotationBase
{
  Arc m_arc;
  double m_offset;

  public AngularDimension(Arc arc, double offset)
  {
    m_arc = arc;
    m_offset = offset;
    Plane = arc.Plane;
  }

  internal override IEnumerable<Point2d> PlanePoints()
  {
    double r = m_arc.Radius + m_offset;
    foreach (double a in new double[] { m_arc.AngleDomain.T0, m_arc.AngleDomain.Mid, m_arc.AngleDomain.T1 })
      yield return new Point2d(r * Math.Cos(a), r * Math.Sin(a));
    yield return new Point2d(0, 0);
  }

  internal override bool TransformHeld(Transform xform)
  {
    if (!base.TransformHeld(xform)) return false;
    m_arc.Transform(xform);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new AngularDimension(m_arc, m_offset) { Text = Text, TextHeight = TextHeight };
  }
}
