// Plain stand-in of the host's API type Rhino.Geometry.PipeCapMode, written from the callers.
namespace Rhino.Geometry;

public enum PipeCapMode
{
  None,
  Flat,
  Round,
}
