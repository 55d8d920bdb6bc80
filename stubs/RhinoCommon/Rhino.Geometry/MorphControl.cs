// Plain stand-in of the host's API type Rhino.Geometry.MorphControl, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>The control object of a cage edit: a NURBS curve or surface cage.</summary>
[Serializable]
public class MorphControl : GeometryBase
{
  internal MorphControl(NurbsCurve curve, NurbsSurface surface)
  {
    Curve = curve;
    Surface = surface;
  }

  public NurbsCurve Curve { get; private set; }
  public NurbsSurface Surface { get; private set; }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    if (Curve != null) return Curve.HeldPoints();
    if (Surface != null) return Surface.HeldPoints();
    return new Point3d[0];
  }

  internal override bool TransformHeld(Transform xform)
  {
    return (Curve == null || Curve.Transform(xform)) && (Surface == null || Surface.Transform(xform));
  }

  internal override GeometryBase DuplicateCore()
  {
    return new MorphControl(Curve == null ? null : (NurbsCurve)Curve.Duplicate(), Surface == null ? null : (NurbsSurface)Surface.Duplicate());
  }
}
