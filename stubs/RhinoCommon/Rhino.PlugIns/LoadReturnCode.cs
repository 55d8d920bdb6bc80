// Plain stand-in of the host's API (RhinoCommon), written from its callers: the result of a plug-in's OnLoad.
namespace Rhino.PlugIns
{
  public enum LoadReturnCode
  {
    Success = 1,
    ErrorShowDialog = 0
  }
}
