// Plain stand-in of the host's API (RhinoCommon), written from its callers: when a plug-in is loaded.
namespace Rhino.PlugIns
{
  public enum PlugInLoadTime
  {
    AtStartup = 1,
    WhenNeeded = 2
  }
}
