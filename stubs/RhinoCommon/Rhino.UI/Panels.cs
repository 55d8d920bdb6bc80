// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's dockable panels. A panel
// class is recorded at registration under its class GUID; OpenPanel creates it, loads it (an Eto control's
// Load events) and marks it shown, ClosePanel marks it hidden, unloads it and drops it, so the next
// OpenPanel creates it anew. Nothing is put on a screen.
using System;
using System.Collections.Generic;

namespace Rhino.UI
{
  public static class Panels
  {
    class Entry
    {
      public Type Type;
      public object Instance;
      public bool Visible;
    }
    static readonly Dictionary<Guid, Entry> g_panels = new Dictionary<Guid, Entry>();

    public static event EventHandler<ShowPanelEventArgs> Show;
    public static event EventHandler<PanelEventArgs> Closed;

    /// <summary>Tells the listeners of Show that a panel was shown or hidden.</summary>
    public static void OnShowPanel(Guid panelId, uint documentSerialNumber, bool show)
    {
      Show?.Invoke(null, new ShowPanelEventArgs(panelId, documentSerialNumber, show));
    }

    public static void RegisterPanel(Rhino.PlugIns.PlugIn plugin, Type panelType, string caption, object icon)
    {
      g_panels[panelType.GUID] = new Entry { Type = panelType };
    }

    public static bool IsPanelVisible(Guid panelId) { return g_panels.TryGetValue(panelId, out var e) && e.Visible; }


    public static void OpenPanel(Guid panelId)
    {
      if (!g_panels.TryGetValue(panelId, out var e) || e.Visible) return;
      uint sn = RhinoDoc.ActiveDoc.RuntimeSerialNumber;
      var withDoc = e.Type.GetConstructor(new[] { typeof(uint) });
      e.Instance = withDoc != null ? withDoc.Invoke(new object[] { sn }) : Activator.CreateInstance(e.Type);
      e.Visible = true;
      (e.Instance as Eto.Forms.Control)?.AttachNative();
      (e.Instance as IPanel)?.PanelShown(sn);
      Show?.Invoke(null, new ShowPanelEventArgs(panelId, sn, true));
    }

    public static void ClosePanel(Type panelType) { ClosePanel(panelType.GUID); }

    public static void ClosePanel(Guid panelId)
    {
      if (!g_panels.TryGetValue(panelId, out var e) || !e.Visible) return;
      uint sn = RhinoDoc.ActiveDoc.RuntimeSerialNumber;
      e.Visible = false;
      (e.Instance as IPanel)?.PanelHidden(sn);
      Show?.Invoke(null, new ShowPanelEventArgs(panelId, sn, false));
      (e.Instance as IPanel)?.PanelClosing(sn);
      Closed?.Invoke(null, new PanelEventArgs(panelId, sn));
      (e.Instance as Eto.Forms.Control)?.DetachNative();
      e.Instance = null;
    }
  }
}
