// Plain stand-in of the host's API (RhinoCommon), written from its callers: the state of a document object.
namespace Rhino.DocObjects
{
  public enum ObjectMode
  {
    Normal = 0,
    Hidden = 1,
    Locked = 2
  }
}
