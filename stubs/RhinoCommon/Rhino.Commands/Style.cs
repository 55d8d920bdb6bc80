// Plain stand-in of the host's API (RhinoCommon), written from its callers: the flags of a command's style.
using System;

namespace Rhino.Commands
{
  [Flags]
  public enum Style
  {
    Hidden = 1,
    ScriptRunner = 2,
    Transparent = 4,
    DoNotRepeat = 8,
    NotUndoable = 16
  }
}
