/*
 * Captures one mouse sample: the given point in control coordinates, plus the screen cursor
 * position, current time, modifier keys and mouse buttons read when it is constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public struct GH_TrackerFrame
  {
    public Point PositionControl;
    public Point PositionScreen;
    public DateTime Time;
    public Keys Keys;
    public MouseButtons Buttons;

    public object Tag;

    public GH_TrackerFrame(Point position)
    {
      PositionControl = position;
      PositionScreen = Cursor.Position;
      Time = System.DateTime.Now;
      Keys = Control.ModifierKeys;
      Buttons = Control.MouseButtons;
      Tag = null;
    }
  }
}
