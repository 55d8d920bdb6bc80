// Plain stand-in of the host's API type Rhino.Geometry.Point, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A point as a geometry object.</summary>
[Serializable]
public class Point : GeometryBase
{
  Point3d m_location;

  public Point(Point3d location)
  {
    m_location = location;
  }

  public virtual Point3d Location
  {
    get { return m_location; }
    set { m_location = value; }
  }

  public override bool IsValid { get { return m_location.IsValid; } }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    return new Point3d[] { Location };
  }

  internal override bool TransformHeld(Transform xform)
  {
    Location = GeoMath.Apply(xform, Location);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    Location = morph.MorphPoint(Location);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new Point(Location);
  }
}
