// Plain stand-in of the host's API (RhinoCommon), written from its callers: what Panels.Closed tells.
using System;

namespace Rhino.UI
{
  public class PanelEventArgs : EventArgs
  {
    internal PanelEventArgs(Guid panelId, uint documentSerialNumber) { PanelId = panelId; DocumentSerialNumber = documentSerialNumber; }
    public Guid PanelId { get; }
    public uint DocumentSerialNumber { get; }
  }
}
