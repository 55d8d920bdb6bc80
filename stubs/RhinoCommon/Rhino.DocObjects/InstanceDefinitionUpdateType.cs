// Plain stand-in of the host's API (RhinoCommon), written from its callers: how a block definition keeps its geometry.
namespace Rhino.DocObjects
{
  public enum InstanceDefinitionUpdateType
  {
    Static = 0,
    LinkedAndEmbedded = 2,
    Linked = 3
  }
}
