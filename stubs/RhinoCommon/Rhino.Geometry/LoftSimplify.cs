// Plain stand-in of the host's API type Rhino.Geometry.LoftSimplify, written from the callers.
namespace Rhino.Geometry;

public enum LoftSimplify
{
  None,
  Rebuild,
  Refit,
}
