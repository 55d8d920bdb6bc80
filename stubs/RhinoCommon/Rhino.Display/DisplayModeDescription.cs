// Plain stand-in of the host's API (RhinoCommon), written from its callers: a display mode of the
// viewports. This host draws nothing and has one mode, "Wireframe".
using System;

namespace Rhino.Display
{
  public class DisplayModeDescription
  {
    static readonly DisplayModeDescription[] g_modes = { new DisplayModeDescription(new Guid("2f3d7a41-2a1b-4c7e-9f0d-6a0e3b1c5d01"), "Wireframe") };
    DisplayModeDescription(Guid id, string name) { Id = id; LocalName = name; }
    public Guid Id { get; }
    public string LocalName { get; }
    public static DisplayModeDescription[] GetDisplayModes() { return (DisplayModeDescription[])g_modes.Clone(); }
  }
}
