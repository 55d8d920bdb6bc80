// Plain stand-in of the host's API type Rhino.Geometry.Leader, written from the callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry;

/// <summary>A leader: a polyline of 2d points in its plane, with text at its end.</summary>
[Serializable]
public class Leader : AnnotationBase
{
  public Leader(string text, Plane plane, IEnumerable<Point2d> points)
  {
    Text = text;
    Plane = plane;
    Points = points.ToArray();
  }

  internal Point2d[] Points { get; set; } = new Point2d[0];

  internal override IEnumerable<Point2d> PlanePoints()
  {
    return Points;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new Leader(Text, Plane, Points) { TextHeight = TextHeight };
  }
}
