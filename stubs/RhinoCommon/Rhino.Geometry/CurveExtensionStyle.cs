// Plain stand-in of the host's API type Rhino.Geometry.CurveExtensionStyle, written from the callers.
namespace Rhino.Geometry;

public enum CurveExtensionStyle
{
  Line,
  Arc,
  Smooth,
}
