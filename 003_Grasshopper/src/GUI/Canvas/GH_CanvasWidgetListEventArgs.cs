using System;
using System.Collections.Generic;
using Grasshopper.GUI.Widgets;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Raised when a canvas builds its widget list; handlers add widgets of their own.
  /// </summary>
  public class GH_CanvasWidgetListEventArgs : EventArgs
  {
    internal readonly List<IGH_Widget> m_widgets = new List<IGH_Widget>();

    public void AddWidget(IGH_Widget widget)
    {
      if (widget != null)
        m_widgets.Add(widget);
    }
  }
}
