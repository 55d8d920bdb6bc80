using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// A single tab of the ribbon: a grip with the category name (or its short name, symbol or icon)
  /// and the panels of that category laid out side by side underneath.
  /// </summary>
  public class GH_RibbonTab : GH_RibbonContentBase
  {
    private readonly GH_Ribbon m_owner;
    private readonly string m_name;
    private readonly List<GH_RibbonPanel> m_panels = new List<GH_RibbonPanel>();

    /// <summary>
    /// Grip rectangle of this tab, in ribbon coordinates.
    /// </summary>
    public Rectangle Grip;

    public GH_RibbonTab(GH_Ribbon owner, string name)
    {
      m_owner = owner;
      m_name = name;
      DisplayStyle = GH_TabDisplay.FullName;
    }

    #region properties
    /// <summary>Ribbon that owns this tab.</summary>
    public GH_Ribbon Owner
    {
      get { return m_owner; }
    }
    /// <summary>Full category name of this tab.</summary>
    public string NameFull
    {
      get { return m_name; }
    }
    /// <summary>Short category name, as registered with the component server.</summary>
    public string NameShort
    {
      get { return Instances.ComponentServer.GetCategoryShortName(m_name); }
    }
    /// <summary>Category symbol, as registered with the component server.</summary>
    public string NameSymbol
    {
      get { return Instances.ComponentServer.GetCategorySymbolName(m_name); }
    }
    /// <summary>Category icon, as registered with the component server.</summary>
    public Bitmap Icon
    {
      get { return Instances.ComponentServer.GetCategoryIcon(m_name); }
    }
    public bool HasIcon
    {
      get { return Icon != null; }
    }
    /// <summary>How the grip of this tab is labelled.</summary>
    public GH_TabDisplay DisplayStyle { get; set; }

    public List<GH_RibbonPanel> Panels
    {
      get { return m_panels; }
    }

    /// <summary>
    /// Finds the panel with this name (ignoring case) or adds a new one.
    /// </summary>
    public GH_RibbonPanel EnsurePanel(string name)
    {
      foreach (GH_RibbonPanel panel in m_panels)
      {
        if (string.Equals(panel.Name, name, StringComparison.OrdinalIgnoreCase))
          return panel;
      }

      var newPanel = new GH_RibbonPanel(name);
      newPanel.Owner = this;
      m_panels.Add(newPanel);
      return newPanel;
    }
    #endregion

    #region layout
    /// <summary>
    /// The label text for the current display style.
    /// </summary>
    private string GripText
    {
      get
      {
        switch (DisplayStyle)
        {
          case GH_TabDisplay.ShortName:
            return NameShort;
          case GH_TabDisplay.Symbol:
            return NameSymbol;
          case GH_TabDisplay.Icon:
          case GH_TabDisplay.None:
            return string.Empty;
          default:
            return m_name;
        }
      }
    }

    /// <summary>
    /// Size of the grip for the current display style.
    /// </summary>
    public Size ComputeTabSize(Font font)
    {
      if (DisplayStyle == GH_TabDisplay.Icon)
        return new Size(16 + 12, GH_RibbonPainter.TabGripHeight);
      if (DisplayStyle == GH_TabDisplay.None)
        return new Size(0, GH_RibbonPainter.TabGripHeight);

      int width = GH_FontServer.StringWidth(GripText, font);
      return new Size(width + 18, GH_RibbonPainter.TabGripHeight);
    }

    /// <summary>
    /// Area below the grips in which the panels are placed.
    /// </summary>
    private Rectangle PanelArea
    {
      get
      {
        Rectangle area = Region;
        area.Y += GH_RibbonPainter.TabGripHeight;
        area.Height -= GH_RibbonPainter.TabGripHeight;
        return area;
      }
    }

    /// <summary>
    /// Lays out every panel and places them from left to right. When they do not fit, columns of
    /// obscure items are collapsed first, then trailing columns, right-most panel first; panels that
    /// still do not fit are hidden.
    /// </summary>
    public override void PerformLayout()
    {
      Rectangle area = PanelArea;
      foreach (GH_RibbonPanel panel in m_panels)
      {
        panel.Owner = this;
        panel.Visible = true;
        panel.Region = new Rectangle(area.X, area.Y, Math.Max(area.Width, panel.MinimumWidth()), area.Height);
        panel.PerformLayout();
      }

      int width = PlacePanels(area);
      while (width > area.Width && CollapseOne(true))
        width = PlacePanels(area);
      while (width > area.Width && CollapseOne(false))
        width = PlacePanels(area);

      foreach (GH_RibbonPanel panel in m_panels)
      {
        if (panel.Region.Right > area.Right)
          panel.Visible = false;
      }
    }
    private int PlacePanels(Rectangle area)
    {
      int x = area.X;
      foreach (GH_RibbonPanel panel in m_panels)
      {
        panel.MoveTo(x, area.Y);
        x = panel.Region.Right;
      }
      return x - area.X;
    }
    private bool CollapseOne(bool leastSignificant)
    {
      for (int i = m_panels.Count - 1; i >= 0; i--)
      {
        bool done = leastSignificant ? m_panels[i].CollapseLeastSignificantColumn() : m_panels[i].CollapseLastColumn();
        if (done)
          return true;
      }
      return false;
    }
    #endregion

    #region mouse handling
    private delegate GH_RibbonMouseEvent PanelHandler(GH_RibbonPanel panel);
    /// <summary>
    /// Offers the event to the visible panels in turn; the first one that handles it wins.
    /// </summary>
    private GH_RibbonMouseEvent Dispatch(PanelHandler handler)
    {
      foreach (GH_RibbonPanel panel in m_panels)
      {
        if (!panel.Visible)
          continue;
        GH_RibbonMouseEvent rc = handler(panel);
        if (rc == GH_RibbonMouseEvent.Handled || rc == GH_RibbonMouseEvent.Handled_Redraw)
          return rc;
      }
      return GH_RibbonMouseEvent.Ignored;
    }
    public GH_RibbonMouseEvent MouseClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
    {
      return Dispatch(panel => panel.MouseClick(sender, e));
    }
    public GH_RibbonMouseEvent MouseDoubleClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
    {
      return Dispatch(panel => panel.MouseDoubleClick(sender, e));
    }
    public GH_RibbonMouseEvent MouseDown(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
    {
      return Dispatch(panel => panel.MouseDown(sender, e));
    }
    public GH_RibbonMouseEvent MouseMove(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
    {
      return Dispatch(panel => panel.MouseMove(sender, e));
    }
    public GH_RibbonMouseEvent MouseUp(GH_Ribbon sender, GH_RibbonMouseEventArgs e)
    {
      return Dispatch(panel => panel.MouseUp(sender, e));
    }

    /// <summary>
    /// Lets the panels fill in a tooltip; the first valid answer wins.
    /// </summary>
    public void DisplayTooltip(GH_TooltipDisplayEventArgs e)
    {
      foreach (GH_RibbonPanel panel in m_panels)
      {
        panel.DisplayTooltip(e);
        if (e.Valid)
          return;
      }
    }
    #endregion

    #region rendering
    /// <summary>
    /// Draws the grip of this tab and, for the visible tab, the tab pane with its panels.
    /// </summary>
    public void RenderTab(Graphics g)
    {
      Color bg = m_owner.BackColor;
      if (Visible)
      {
        Rectangle pane = PanelArea;
        pane.Width -= 1;
        pane.Height -= 1;
        g.SmoothingMode = SmoothingMode.HighQuality;
        using (GraphicsPath outline = GH_RibbonPainter.TabOuterBorder(Grip, pane))
        using (Brush fill = GH_RibbonPainter.TabPaneBrush(Region, bg))
        using (Pen edge = new Pen(Color.FromArgb(100, Color.Black)))
        {
          g.FillPath(fill, outline);
          g.DrawPath(edge, outline);
        }

        foreach (GH_RibbonPanel panel in m_panels)
          panel.RenderPanel(g);
      }

      if (DisplayStyle == GH_TabDisplay.Icon)
      {
        Bitmap icon = Icon;
        if (icon != null)
          g.DrawImage(icon, Grip.X + (Grip.Width - 16) / 2, Grip.Y + (Grip.Height - 16) / 2, 16, 16);
        return;
      }

      using (SolidBrush text = new SolidBrush(m_owner.ForeColor))
        g.DrawString(GripText, m_owner.Font, text, Grip, GH_TextRenderingConstants.CenterCenter);
    }
    #endregion
  }
}
