// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a gumball shows.
namespace Rhino.UI.Gumball
{
  public class GumballAppearanceSettings
  {
    public bool MenuEnabled { get; set; } = true;
    public bool RotateXEnabled { get; set; } = true;
    public bool RotateYEnabled { get; set; } = true;
    public bool RotateZEnabled { get; set; } = true;
    public bool ScaleXEnabled { get; set; } = true;
    public bool ScaleYEnabled { get; set; } = true;
    public bool ScaleZEnabled { get; set; } = true;
    public bool TranslateXYEnabled { get; set; } = true;
    public bool TranslateYZEnabled { get; set; } = true;
    public bool TranslateZXEnabled { get; set; } = true;
    public bool RelocateEnabled { get; set; } = true;
    public int Radius { get; set; } = 50;
  }
}
