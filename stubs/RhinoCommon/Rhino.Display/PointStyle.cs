// Plain stand-in of the host's API (RhinoCommon), written from its callers: how points are drawn.
namespace Rhino.Display
{
  public enum PointStyle
  {
    Simple = 0,
    ControlPoint = 1,
    ActivePoint = 2,
    X = 3,
    RoundSimple = 4,
    RoundControlPoint = 5,
    Square = 6,
    Circle = 7,
    Triangle = 8,
    Heart = 9,
    Chevron = 10,
    Clover = 11,
    Tag = 12,
    Pin = 13,
    ArrowTail = 14,
    ArrowTip = 15,
    RoundActivePoint = 16,
    Asterisk = 17,
    Pentagon = 18,
    Hexagon = 19
  }
}
