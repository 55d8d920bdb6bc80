using System;
using System.Collections.Generic;
using Grasshopper.GUI.Widgets;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when a canvas builds its widget list; the canvas adds the widgets in m_widgets.
  /// </summary>
  public class GH_CanvasWidgetListEventArgs : EventArgs
  {
    internal readonly List<IGH_Widget> m_widgets = new List<IGH_Widget>();
  }
}
