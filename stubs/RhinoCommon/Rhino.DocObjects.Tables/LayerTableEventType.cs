// Plain stand-in of the host's API (RhinoCommon), written from its callers: the kinds of layer table changes.
namespace Rhino.DocObjects.Tables
{
  public enum LayerTableEventType
  {
    Added = 0,
    Modified = 3
  }
}
