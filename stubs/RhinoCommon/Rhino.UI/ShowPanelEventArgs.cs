// Plain stand-in of the host's API (RhinoCommon), written from its callers: what Panels.Show tells.
using System;

namespace Rhino.UI
{
  public class ShowPanelEventArgs : EventArgs
  {
    internal ShowPanelEventArgs(Guid panelId, uint documentSerialNumber, bool show)
    {
      PanelId = panelId; Show = show;
    }
    public Guid PanelId { get; }
    public bool Show { get; }
  }
}
