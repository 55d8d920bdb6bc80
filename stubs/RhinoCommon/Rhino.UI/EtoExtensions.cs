// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's helpers for Eto windows:
// a window's position is remembered per window class for the session; a semi-modal dialog is shown
// modally.
using System.Collections.Generic;

namespace Rhino.UI
{
  public static class EtoExtensions
  {
    static readonly Dictionary<string, Eto.Drawing.Point> g_positions = new Dictionary<string, Eto.Drawing.Point>();

    public static void SavePosition(this Eto.Forms.Window window) { g_positions[window.GetType().FullName] = window.Location; }
    public static bool RestorePosition(this Eto.Forms.Window window)
    {
      if (!g_positions.TryGetValue(window.GetType().FullName, out var location)) return false;
      window.Location = location;
      return true;
    }
    /// <summary>The texts are English already; the position is restored.</summary>
    public static void LocalizeAndRestore(this Eto.Forms.Window window) { RestorePosition(window); }
    public static T ShowSemiModal<T>(this Eto.Forms.Dialog<T> dialog, RhinoDoc document, Eto.Forms.Window parent) { return dialog.ShowModal(parent); }
    /// <summary>Runs the pick at once (the dialog would step aside meanwhile).</summary>
    public static void PushPickButton(this Eto.Forms.Dialog dialog, System.EventHandler<System.EventArgs> handler) { handler(dialog, System.EventArgs.Empty); }
  }
}
