// Plain stand-in of the host's API (RhinoCommon), written from its callers: when a plug-in is loaded.
namespace Rhino.PlugIns
{
  public enum PlugInLoadTime
  {
    Disabled = 0,
    AtStartup = 1,
    WhenNeeded = 2,
    WhenNeededIgnoreDockingBars = 6,
    WhenNeededOrOptionsDialog = 10,
    WhenNeededOrTabbedDockBar = 18
  }
}
