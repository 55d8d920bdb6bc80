// Plain stand-in of the host's API (RhinoCommon), written from its callers: the result of a command.
namespace Rhino.Commands
{
  public enum Result
  {
    Success = 0,
    Cancel = 1,
    Nothing = 2,
    Failure = 3,
    UnknownCommand = 4
  }
}
