// Plain stand-in of the host's API (RhinoCommon), written from its callers: an Eto dialog that a command shows;
// its result is the command's result.
namespace Rhino.UI.Forms
{
  public class CommandDialog : Eto.Forms.Dialog<Rhino.Commands.Result>
  {
  }
}
