// Plain stand-in of the host's API (RhinoCommon), written from its callers: the kinds of picking.
namespace Rhino.Input.Custom
{
  public enum PickStyle
  {
    PointPick = 1
  }
}
