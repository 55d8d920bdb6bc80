// Plain stand-in of the host's API type Rhino.Geometry.SpaceMorph, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>
/// A deformation of space given point by point (MorphPoint). Morph moves the points a
/// geometry object holds (control points, vertices); arcs and Breps cannot keep their kind
/// under a free deformation and are refused (false).
/// </summary>
public abstract class SpaceMorph
{
  public bool QuickPreview { get; set; }
  public bool PreserveStructure { get; set; }

  public abstract Point3d MorphPoint(Point3d point);

  public bool Morph(GeometryBase geometry)
  {
    if (geometry == null) return false;
    return geometry.MorphHeld(this);
  }
}
