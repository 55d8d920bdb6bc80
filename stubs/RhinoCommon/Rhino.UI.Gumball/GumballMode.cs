// Plain stand-in of the host's API (RhinoCommon), written from its callers: the parts of a gumball that can be dragged.
namespace Rhino.UI.Gumball
{
  public enum GumballMode
  {
    None = 0,
    Menu = 1,
    TranslateFree = 2,
    TranslateX = 3,
    TranslateY = 4,
    TranslateZ = 5,
    TranslateXY = 6,
    TranslateYZ = 7,
    TranslateZX = 8,
    RotateX = 9,
    RotateY = 10,
    RotateZ = 11,
    ScaleX = 12,
    ScaleY = 13,
    ScaleZ = 14,
    ScaleXY = 15,
    ScaleYZ = 16,
    ScaleZX = 17
  }
}
