// Plain stand-in of the host's API type Rhino.Geometry.PointContainment, written from the callers.
namespace Rhino.Geometry;

/// <summary>Where a point lies with respect to a closed region.</summary>
public enum PointContainment
{
  Unset,
  Inside,
  Outside,
  Coincident
}
