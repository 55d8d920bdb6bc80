// Plain stand-in of the host's API (RhinoCommon), written from its callers: the style a command class declares.
using System;

namespace Rhino.Commands
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CommandStyleAttribute : Attribute
  {
    public CommandStyleAttribute(Style styles) { }
  }
}
