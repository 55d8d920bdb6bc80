// Plain stand-in of the host's API (RhinoCommon), written from its callers: the buttons of a message box.
namespace Rhino.UI
{
  public enum ShowMessageButton
  {
    OK = 0,
    YesNoCancel = 3,
    YesNo = 4
  }
}
