// Plain stand-in of the host's API (RhinoCommon), written from its callers: how a command was started.
namespace Rhino.Commands
{
  public enum RunMode
  {
    Interactive = 0,
    Scripted = 1
  }
}
