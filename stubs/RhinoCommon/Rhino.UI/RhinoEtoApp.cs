// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's Eto application: its main
// window is the main form of the Eto application the host set up (none when it set none).
namespace Rhino.UI
{
  public static class RhinoEtoApp
  {
    public static Eto.Forms.Window MainWindow { get { return Eto.Forms.Application.Instance?.MainForm; } }
  }
}
