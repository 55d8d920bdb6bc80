// Plain stand-in of the host's API (RhinoCommon), written from its callers: the kinds of layer table changes.
namespace Rhino.DocObjects.Tables
{
  public enum LayerTableEventType
  {
    Added = 0,
    Deleted = 1,
    Undeleted = 2,
    Modified = 3,
    Sorted = 4,
    Current = 5
  }
}
