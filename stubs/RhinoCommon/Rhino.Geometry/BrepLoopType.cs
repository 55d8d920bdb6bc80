// Plain stand-in of the host's API type Rhino.Geometry.BrepLoopType, written from the callers.
namespace Rhino.Geometry;

public enum BrepLoopType
{
  Unknown,
  Outer,
  Inner,
  Slit,
  CurveOnSurface,
  PointOnSurface,
}
