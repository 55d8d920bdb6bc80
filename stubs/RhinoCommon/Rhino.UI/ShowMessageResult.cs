// Plain stand-in of the host's API (RhinoCommon), written from its callers: the answer of a message box.
namespace Rhino.UI
{
  public enum ShowMessageResult
  {
    OK = 1,
    Cancel = 2,
    Yes = 6
  }
}
