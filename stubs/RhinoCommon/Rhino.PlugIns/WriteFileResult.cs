// Plain stand-in of the host's API (RhinoCommon), written from its callers: the result of writing a file.
namespace Rhino.PlugIns
{
  public enum WriteFileResult
  {
    Failure = 0,
    Success = 1
  }
}
