// Plain stand-in of the host's API type Rhino.Geometry.MeshType, written from the callers.
namespace Rhino.Geometry;

public enum MeshType
{
  Default,
  Render,
  Analysis,
  Preview,
  Any,
}
