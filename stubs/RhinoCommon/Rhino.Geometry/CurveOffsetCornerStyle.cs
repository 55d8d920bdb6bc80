// Plain stand-in of the host's API type Rhino.Geometry.CurveOffsetCornerStyle, written from the callers.
namespace Rhino.Geometry;

public enum CurveOffsetCornerStyle
{
  None,
  Sharp,
  Round,
  Smooth,
  Chamfer,
}
