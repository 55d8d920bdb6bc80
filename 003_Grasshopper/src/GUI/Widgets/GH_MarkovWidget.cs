using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Widgets
{
  /// <summary>
  /// A row of icons docked in a corner of the canvas, showing the objects the Markov chain of recent
  /// placements suggests next (the canvas' MarkovSuggestions). Clicking an icon places that object
  /// in the middle of the view. Visibility, corner and the number of icons are static and persisted,
  /// so every canvas shares one setting.
  /// </summary>
  public class GH_MarkovWidget : GH_Widget
  {
    private const int IconSize = 24;
    private const int IconSpacing = 2;
    private const int Margin_ = 5;

    /// <summary>
    /// These settings are read once when the type is first used, so every canvas shares the same
    /// values until a setter changes them.
    /// </summary>
    private static bool m_showWidget = Instances.Settings.GetValue("Widget.Markov.Show", true);
    /// <summary>
    /// The stored value is used as read. The 1 to 12 clamp applies only when the value is assigned
    /// through IconLimit.
    /// </summary>
    private static int m_iconLimit = Instances.Settings.GetValue("Widget.Markov.IconLimit", 5);
    /// <summary>
    /// The corner is persisted as its integer value and cast back here.
    /// </summary>
    private static GH_MarkovWidgetDock m_corner = (GH_MarkovWidgetDock)Instances.Settings.GetValue("Widget.Markov.Corner", (int)GH_MarkovWidgetDock.BottomLeft);

    public delegate void WidgetVisibleChangedEventHandler();
    public delegate void IconLimitChangedEventHandler();
    public delegate void DockCornerChangedEventHandler();

    public static event WidgetVisibleChangedEventHandler WidgetVisibleChanged;
    public static event IconLimitChangedEventHandler IconLimitChanged;
    public static event DockCornerChangedEventHandler DockCornerChanged;

    public GH_MarkovWidget() { }

    #region settings
    public static bool SharedVisible
    {
      get { return m_showWidget; }
      set
      {
        // An unchanged value returns early, so the setting is not rewritten and no change event is
        // raised.
        if (m_showWidget == value) return;
        m_showWidget = value;
        Instances.Settings.SetValue("Widget.Markov.Show", value);
        if (WidgetVisibleChanged != null)
          WidgetVisibleChanged();
      }
    }
    /// <summary>Largest number of suggestions shown (1 to 12).</summary>
    public static int IconLimit
    {
      get { return m_iconLimit; }
      set
      {
        // The value is clamped before the comparison. Setting 0 gives 1 and setting 20 gives 12,
        // and assigning 20 twice raises only one event.
        value = Math.Max(1, Math.Min(12, value));
        if (m_iconLimit == value) return;
        m_iconLimit = value;
        Instances.Settings.SetValue("Widget.Markov.IconLimit", value);
        if (IconLimitChanged != null)
          IconLimitChanged();
      }
    }
    public static GH_MarkovWidgetDock DockCorner
    {
      get { return m_corner; }
      set
      {
        if (m_corner == value) return;
        m_corner = value;
        Instances.Settings.SetValue("Widget.Markov.Corner", (int)value);
        if (DockCornerChanged != null)
          DockCornerChanged();
      }
    }
    #endregion

    #region implementation
    public override bool Visible
    {
      get { return SharedVisible; }
      set { SharedVisible = value; }
    }
    public override string Name
    {
      get { return "Markov"; }
    }
    public override string Description
    {
      get { return "Suggests the next object from your recent placements"; }
    }
    public override Bitmap Icon_24x24
    {
      get { return Resources.Res_ObjectIcons.Widget_Markov_24x24; }
    }

    /// <summary>The suggestions shown, at most IconLimit of them.</summary>
    private List<IGH_ObjectProxy> Suggestions
    {
      get
      {
        var list = new List<IGH_ObjectProxy>();
        if (Owner == null || Owner.MarkovSuggestions == null) return list;
        foreach (IGH_ObjectProxy proxy in Owner.MarkovSuggestions)
        {
          // The canvas' own order is kept, and the list is cut once it holds IconLimit items.
          if (list.Count >= m_iconLimit) break;
          list.Add(proxy);
        }
        return list;
      }
    }

    /// <summary>
    /// Icon boxes in control pixels, laid out in a row from the docking corner.
    /// </summary>
    private List<Rectangle> IconBoxes(int count)
    {
      var boxes = new List<Rectangle>();
      if (Owner == null) return boxes;
      Rectangle client = Owner.ClientRectangle;
      bool left = m_corner == GH_MarkovWidgetDock.TopLeft || m_corner == GH_MarkovWidgetDock.BottomLeft;
      bool top = m_corner == GH_MarkovWidgetDock.TopLeft || m_corner == GH_MarkovWidgetDock.TopRight;
      // For a bottom corner of a client area whose bottom is 600, the icons sit at y = 600 - 5 -
      // 24 = 571.
      int y = top ? client.Top + Margin_ : client.Bottom - Margin_ - IconSize;
      for (int i = 0; i < count; i++)
      {
        // Each icon advances by 26 px (24 + 2). The third icon (i = 2) has offset 5 + 2 * 26 = 57,
        // so it starts at left + 57, or at right - 57 - 24 from a right corner.
        int offset = Margin_ + i * (IconSize + IconSpacing);
        int x = left ? client.Left + offset : client.Right - offset - IconSize;
        boxes.Add(new Rectangle(x, y, IconSize, IconSize));
      }
      return boxes;
    }

    private int IndexAt(Point pt_control)
    {
      // The boxes are built from the same count that Render draws, so hit-testing matches the
      // icons on screen.
      List<Rectangle> boxes = IconBoxes(Suggestions.Count);
      for (int i = 0; i < boxes.Count; i++)
        if (boxes[i].Contains(pt_control)) return i;
      return -1;
    }

    public override bool Contains(Point pt_control, PointF pt_canvas)
    {
      // Without a document nothing is drawn, so nothing can be hit either.
      if (Owner == null || Owner.Document == null) return false;
      return IndexAt(pt_control) >= 0;
    }

    public override void Render(GH_Canvas canvas)
    {
      if (canvas.Document == null) return;
      List<IGH_ObjectProxy> suggestions = Suggestions;
      if (suggestions.Count == 0) return;
      List<Rectangle> boxes = IconBoxes(suggestions.Count);

      Graphics g = canvas.Graphics;
      // The canvas transform is saved and restored so that drawing after the widget keeps the
      // canvas zoom and pan.
      var xform = g.Transform;
      // The icons are drawn in control pixels.
      g.ResetTransform();
      for (int i = 0; i < suggestions.Count; i++)
      {
        Bitmap icon = suggestions[i].Icon;
        if (icon != null)
          g.DrawImage(icon, boxes[i]);
        else
          g.DrawRectangle(Pens.Gray, boxes[i]);
      }
      g.Transform = xform;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (sender.Document == null) return GH_ObjectResponse.Ignore;
      // Only the left button places objects. Other buttons go to the base widget.
      if (e.Button != MouseButtons.Left) return base.RespondToMouseDown(sender, e);

      int index = IndexAt(e.ControlLocation);
      if (index < 0) return GH_ObjectResponse.Ignore;

      // The suggestion goes in the middle of the current view.
      IGH_ObjectProxy proxy = Suggestions[index];
      // The third argument is passed to InstantiateNewObject as true.
      sender.InstantiateNewObject(proxy.Guid, sender.Viewport.MidPoint, true);
      return GH_ObjectResponse.Handled;
    }

    public override bool IsTooltipRegion(PointF canvas_coordinate)
    {
      if (Owner == null) return false;
      // Tooltip queries arrive in canvas coordinates, but the icon boxes are in control pixels, so
      // the point is projected back first.
      Point pt = Point.Round(Owner.Viewport.ProjectPoint(canvas_coordinate));
      return IndexAt(pt) >= 0;
    }
    public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
      Point pt = Point.Round(Owner.Viewport.ProjectPoint(canvasPoint));
      int index = IndexAt(pt);
      if (index < 0) return;
      IGH_ObjectProxy proxy = Suggestions[index];
      e.Title = proxy.Desc.Name;
      e.Text = proxy.Desc.Description;
      e.Icon = proxy.Icon;
    }
    #endregion
  }
}
