using System;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when the pan or zoom of a canvas changes.
  /// </summary>
  public class GH_CanvasViewportChangedEventArgs : EventArgs
  {
    public GH_CanvasViewportChangedEventArgs(GH_Canvas canvas)
    {
    }
  }
}
