// Plain stand-in of the host's API (RhinoCommon), written from its callers: where an object's colour comes from.
namespace Rhino.DocObjects
{
  public enum ObjectColorSource
  {
    ColorFromLayer = 0,
    ColorFromObject = 1
  }
}
