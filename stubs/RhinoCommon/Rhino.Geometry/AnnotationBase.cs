// Plain stand-in of the host's API type Rhino.Geometry.AnnotationBase, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>Base of the annotations: text, text height and the plane they lie in.</summary>
[Serializable]
public abstract class AnnotationBase : GeometryBase
{
  public string Text { get; set; }
  public double TextHeight { get; set; } = 1.0;
  public Plane Plane { get; set; } = Plane.WorldXY;

  /// <summary>The 2d points of the annotation in its plane.</summary>
  internal abstract IEnumerable<Point2d> PlanePoints();

  internal override IEnumerable<Point3d> HeldPoints()
  {
    foreach (Point2d p in PlanePoints()) yield return Plane.PointAt(p.X, p.Y);
  }

  internal override bool TransformHeld(Transform xform)
  {
    Plane p = Plane;
    if (!p.Transform(xform)) return false;
    Plane = p;
    return true;
  }
}
