using System;
using System.Drawing;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Widgets
{
  /// <summary>
  /// Writes the time each active object of the document took in the last solution under that
  /// object, for every object that took at least Threshold milliseconds. Visibility and threshold
  /// are static and persisted, so every canvas shares one setting.
  /// </summary>
  public class GH_ProfilerWidget : GH_Widget
  {
    /// <summary>
    /// These settings are read once and shared by every canvas.
    /// </summary>
    private static bool m_showWidget = Instances.Settings.GetValue("Widget.Profiler.Show", true);
    private static int m_threshold = Instances.Settings.GetValue("Widget.Profiler.Threshold", 10);

    public delegate void WidgetVisibleChangedEventHandler();
    public delegate void ProfilerThresholdChangedEventHandler();

    public static event WidgetVisibleChangedEventHandler WidgetVisibleChanged;
    public static event ProfilerThresholdChangedEventHandler ProfilerThresholdChanged;

    public GH_ProfilerWidget() { }

    public static bool SharedVisible
    {
      get { return m_showWidget; }
      set
      {
        if (m_showWidget == value) return;
        m_showWidget = value;
        Instances.Settings.SetValue("Widget.Profiler.Show", value);
        if (WidgetVisibleChanged != null)
          WidgetVisibleChanged();
      }
    }
    /// <summary>Smallest time in whole milliseconds that is shown.</summary>
    public static int Threshold
    {
      get { return m_threshold; }
      set
      {
        // A negative threshold is raised to 0. With 0, every active object gets a label.
        value = Math.Max(0, value);
        if (m_threshold == value) return;
        m_threshold = value;
        Instances.Settings.SetValue("Widget.Profiler.Threshold", value);
        if (ProfilerThresholdChanged != null)
          ProfilerThresholdChanged();
      }
    }

    public override bool Visible
    {
      get { return SharedVisible; }
      set { SharedVisible = value; }
    }
    public override string Name
    {
      get { return "Profiler"; }
    }
    public override string Description
    {
      get { return "Shows the time taken by slow objects"; }
    }
    public override Bitmap Icon_24x24
    {
      get { return Resources.Res_ObjectIcons.Widget_Profiler_24x24; }
    }
    /// <summary>The profiler labels cannot be clicked.</summary>
    public override bool Contains(Point pt_control, PointF pt_canvas)
    {
      return false;
    }

    public override void Render(GH_Canvas canvas)
    {
      GH_Document doc = canvas.Document;
      if (doc == null) return;

      Graphics g = canvas.Graphics;
      foreach (IGH_DocumentObject obj in doc.Objects)
      {
        var active = obj as IGH_ActiveObject;
        if (active == null) continue;
        TimeSpan time = active.ProcessorTime;
        // With the default threshold of 10, an object that took 9.6 ms gets no label.
        if (time.TotalMilliseconds < m_threshold) continue;

        RectangleF bounds = obj.Attributes.Bounds;
        // The label is 14 px high, 2 px below the object, and at least 60 px wide so that narrow
        // objects still have room for the text.
        var label = new RectangleF(bounds.X, bounds.Bottom + 2, Math.Max(bounds.Width, 60), 14);
        // Labels outside the view (with a 10 px margin) are skipped before any text is formatted.
        if (!canvas.Viewport.IsVisible(ref label, 10)) continue;

        // Times of a second or more are shown in seconds with one decimal, so 1500 ms shows as
        // "1.5 s". Shorter times are shown in whole milliseconds, so 250.4 ms shows as "250 ms".
        string text = time.TotalSeconds >= 1.0
          ? string.Format("{0:0.0} s", time.TotalSeconds)
          : string.Format("{0:0} ms", time.TotalMilliseconds);
        g.DrawString(text, GH_FontServer.StandardBold, Brushes.Black, label, GH_TextRenderingConstants.CenterCenter);
      }
    }
  }
}
