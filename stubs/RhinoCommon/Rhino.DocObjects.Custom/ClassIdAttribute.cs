// Plain stand-in of the host's API (RhinoCommon), written from its callers: the persistent id of a user data class.
using System;

namespace Rhino.DocObjects.Custom
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ClassIdAttribute : Attribute
  {
    public ClassIdAttribute(string id) { }
  }
}
