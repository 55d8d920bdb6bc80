// Plain stand-in of the host's API type Rhino.Geometry.BlendContinuity, written from the callers.
namespace Rhino.Geometry;

public enum BlendContinuity
{
  Position,
  Tangency,
  Curvature,
}
