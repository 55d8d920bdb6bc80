using System;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when the mouse goes down over an object of the canvas document.
  /// </summary>
  public class GH_CanvasObjectMouseDownEventArgs : EventArgs
  {
    private readonly GH_RelevantObjectData m_object;

    public GH_CanvasObjectMouseDownEventArgs(GH_Canvas canvas, GH_RelevantObjectData obj)
    {
      m_object = obj;
    }

    /// <summary>The object under the mouse.</summary>
    public GH_RelevantObjectData Object
    {
      get { return m_object; }
    }
  }
}
