// Plain stand-in of the host's API (RhinoCommon), written from its callers: the answer of a message box.
namespace Rhino.UI
{
  public enum ShowMessageResult
  {
    None = 0,
    OK = 1,
    Cancel = 2,
    Abort = 3,
    Retry = 4,
    Ignore = 5,
    Yes = 6,
    No = 7
  }
}
