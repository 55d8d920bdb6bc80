// Plain stand-in of the host's API (RhinoCommon), written from its callers: what an object properties page is told.
using System;

namespace Rhino.UI
{
  public class ObjectPropertiesPageEventArgs : EventArgs
  {
  }
}
