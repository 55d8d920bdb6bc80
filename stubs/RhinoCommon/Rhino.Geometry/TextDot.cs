// Plain stand-in of the host's API type Rhino.Geometry.TextDot, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A text label at a point.</summary>
[Serializable]
public class TextDot : GeometryBase
{
  public TextDot(string text, Point3d location)
  {
    Text = text;
    Point = location;
  }

  public string Text { get; set; }
  public Point3d Point { get; set; }

  public override bool IsValid { get { return Point.IsValid; } }

  internal override IEnumerable<Point3d> HeldPoints() { return new Point3d[] { Point }; }

  internal override bool TransformHeld(Transform xform)
  {
    Point = GeoMath.Apply(xform, Point);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    Point = morph.MorphPoint(Point);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new TextDot(Text, Point);
  }
}
