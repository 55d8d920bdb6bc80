// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a prompt got.
namespace Rhino.Input
{
  public enum GetResult
  {
    NoResult = 0,
    Cancel = 1,
    Nothing = 2,
    Option = 3,
    Number = 4,
    Point = 8,
    Object = 12,
    String = 13
  }
}
