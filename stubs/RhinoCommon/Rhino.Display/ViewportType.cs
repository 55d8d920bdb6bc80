// Plain stand-in of the host's API (RhinoCommon), written from its callers: the kinds of viewports.
namespace Rhino.Display
{
  public enum ViewportType
  {
    StandardModelingViewport = 0,
    PageViewMainViewport = 1
  }
}
