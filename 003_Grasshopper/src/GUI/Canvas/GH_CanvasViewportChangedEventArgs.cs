using System;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when the pan or zoom of a canvas changes.
  /// </summary>
  public class GH_CanvasViewportChangedEventArgs : EventArgs
  {
    private readonly GH_Canvas m_canvas;

    public GH_CanvasViewportChangedEventArgs(GH_Canvas canvas)
    {
      m_canvas = canvas;
    }

    public GH_Canvas Canvas
    {
      get { return m_canvas; }
    }
  }
}
