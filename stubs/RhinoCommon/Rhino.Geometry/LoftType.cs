// Plain stand-in of the host's API type Rhino.Geometry.LoftType, written from the callers.
namespace Rhino.Geometry;

public enum LoftType
{
  Normal,
  Loose,
  Tight,
  Straight,
  Developable,
  Uniform,
}
