/*
 * Shows Grasshopper components as a tabbed, clickable palette whose contents come from a list of
 * layout files that are merged into tabs, panels and items. The layout paths and their visibility
 * flags are read from a settings store when the control loads and written back when its window
 * handle is destroyed. PopulateRibbon rebuilds every tab from the visible layouts, and the
 * component server's complete layout fills in when no layout file loads. The layout routines then
 * size the tab grips to fit the width. Mouse events go either to a captured active object or to
 * the active tab, and a tooltip component asks this control for tab summaries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.Kernel;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// The active tab is not stored in its own field: it is the first tab whose Visible flag is set.
  /// Every setter below leaves that flag set on only one tab.
  /// </summary>
  public class GH_Ribbon : System.Windows.Forms.UserControl, IGH_FixedSizeControl
  {
    /// <summary>
    /// DetermineFocusItem returns one of these values. none means the focused item did not change,
    /// focused means a new item took focus, and unfocused means the focus was cleared. Callers
    /// repaint on either of the last two.
    /// </summary>
    protected enum GH_RibbonControlFocusResult
    {
      none,
      focused,
      unfocused
    }

    /// <summary>
    /// A right press in the tab strip, made while the tabs may be dragged, moves the state to
    /// AboutToDrag. The next mouse move turns it into Dragging, and mouse up returns it to
    /// NotDragging.
    /// </summary>
    private enum GH_RibbonControlMouseDrag
    {
      NotDragging,
      AboutToDrag,
      Dragging
    }

    /// <summary>
    /// These hold the horizontal shift applied to the tab grips and whether the tabs may be
    /// dragged. LayoutTabsDynamic resets them to 0 and false. Only LayoutTabsClassic works them out
    /// from the tab widths.
    /// </summary>
    private int m_tabOffset;
    private bool m_tabAllowDrag;

    private readonly List<GH_RibbonTab> m_tabs = new List<GH_RibbonTab>();

    /// <summary>
    /// m_layoutFiles and m_layoutVisible are parallel lists: the flag at index i belongs to the
    /// file at index i. AddLayout, RemoveLayout and RemoveAllLayouts always change both lists
    /// together.
    /// </summary>
    private System.Collections.Generic.List<string> m_layoutFiles = new System.Collections.Generic.List<string>();
    private System.Collections.Generic.List<bool> m_layoutVisible = new System.Collections.Generic.List<bool>();

    /// <summary>
    /// The delay defaults to 350 when the setting is missing. The TooltipDelay setter writes the
    /// value back to the same key.
    /// </summary>
    private int m_tooltipDelay = Grasshopper.Instances.Settings.GetValue("Ribbon.TooltipDelay", 350);

    /// <summary>Focused item.</summary>
    protected GH_RibbonItem m_focus_item;
    /// <summary>
    /// The drag offset is the cursor x minus the tab offset at the moment of the press, so the tabs
    /// keep the grabbed point under the cursor. Example: a press at x=100 with offset -40 stores
    /// 140, and moving to x=120 gives offset -20.
    /// </summary>
    private GH_RibbonControlMouseDrag m_dragMode = GH_RibbonControlMouseDrag.NotDragging;
    private int m_dragOffset;
    /// <summary>
    /// While this field is set, that object receives every mouse event in place of the active tab.
    /// It keeps them until an event's arguments ask for release.
    /// </summary>
    private IGH_RibbonInteractiveObject m_activeObject;
    private System.ComponentModel.IContainer components;

    public GH_Ribbon()
    {
      // The handlers are attached before InitializeComponent, so they are in place before Load
      // fires.
      this.MouseDoubleClick += this.GH_RibbonControl_MouseDoubleClick;
      this.MouseClick += this.GH_RibbonControl_MouseClick;
      this.MouseLeave += this.GH_RibbonControl_MouseLeave;
      this.MouseEnter += this.GH_RibbonControl_MouseEnter;
      this.MouseUp += this.GH_RibbonControl_MouseUp;
      this.MouseMove += this.GH_RibbonControl_MouseMove;
      this.MouseDown += this.GH_RibbonControl_MouseDown;
      this.SizeChanged += this.GH_RibbonControl_SizeChanged;
      this.DragDrop += this.GH_RibbonControl_DragDrop;
      this.DragEnter += this.GH_RibbonControl_DragEnter;
      this.HandleDestroyed += this.GH_Ribbon_HandleDestroyed;
      this.Load += this.GH_RibbonControl_Load;
      this.InitializeComponent();
    }

    /// <summary>
    /// The persisted layout list must be read before PopulateRibbon runs, because PopulateRibbon
    /// builds the tabs only from m_layoutFiles.
    /// </summary>
    private void GH_RibbonControl_Load(object sender, EventArgs e)
    {
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.ReadLayoutSettings();
      this.PopulateRibbon();
      this.TabHoverIndex = -1;
    }

    /// <summary>
    /// Saving when the handle is destroyed stores the layout list and the visibility flags exactly
    /// as they were last changed.
    /// </summary>
    private void GH_Ribbon_HandleDestroyed(object sender, EventArgs e)
    {
      this.WriteLayoutSettings();
    }

    /// <summary>
    /// The getter returns the index of the first visible tab, or -1 when no tab is visible. The
    /// setter ignores any out-of-range index. Unlike the ActiveTab setter, it does not call
    /// LayoutRibbon or Invalidate.
    /// </summary>
    public int ActiveTabIndex
    {
      get
      {
        for (var i = 0; i <= m_tabs.Count - 1; i++)
        {
          if (m_tabs[i].Visible)
            return i;
        }
        return -1;
      }
      set
      {
        if (value<0)
          return;
        if (m_tabs.Count == 0)
          return;
        if (value >= m_tabs.Count)
          return;

        foreach (var tab in m_tabs)
          tab.Visible = false;
        m_tabs[value].Visible = true;
      }
    }

    /// <summary>
    /// The getter returns an empty string when there are no tabs or none is visible. The setter
    /// compares NameFull with ordinal, case-sensitive equality and ignores names that match no tab.
    /// </summary>
    public string ActiveTabName
    {
      get
      {
        if (m_tabs == null)
          return string.Empty;
        if (m_tabs.Count == 0)
          return string.Empty;

        foreach (var tab in m_tabs)
        {
          if (tab.Visible)
            return tab.NameFull;
        }
        return string.Empty;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
          return;
        if (m_tabs.Count == 0)
          return;

        foreach (var tab in m_tabs)
        {
          if (tab.NameFull == value)
          {
            this.ActiveTab = tab;
            return;
          }
        }
      }
    }

    /// <summary>
    /// The setter ignores null and any tab not in m_tabs. It relays out the ribbon because
    /// LayoutTabsDynamic calls PerformLayout only on the visible tab.
    /// </summary>
    public GH_RibbonTab ActiveTab
    {
      get
      {
        foreach (var tab in m_tabs)
        {
          if (tab.Visible)
            return tab;
        }
        return null;
      }
      set
      {
        if (value == null)
          return;
        if (m_tabs.Count == 0)
          return;
        if (!m_tabs.Contains(value))
          return;

        foreach (var tab in m_tabs)
          tab.Visible = ReferenceEquals(tab, value);
        LayoutRibbon();
        this.Invalidate();
      }
    }

    public List<GH_RibbonTab> Tabs
    {
      get { return m_tabs; }
    }

    /// <summary>
    /// The lookup ignores case, so tabs named "Params" and "params" in two layouts merge into one
    /// tab. That tab keeps the name spelling that appeared first.
    /// </summary>
    private GH_RibbonTab EnsureTab(string name)
    {
      foreach (GH_RibbonTab tab in m_tabs)
      {
        if (tab.NameFull.Equals(name, StringComparison.OrdinalIgnoreCase))
          return tab;
      }

      var newTab = new GH_RibbonTab(this, name);
      m_tabs.Add(newTab);
      return newTab;
    }

    /// <summary>
    /// Entries are read from the keys "LayoutCount", "Layout:i" and "Visible:i", and visibility
    /// defaults to true. Blank paths are skipped. Each entry has its own try block, so an entry
    /// that throws is dropped without stopping the rest. AddLayout also installs a file watcher for
    /// each path it adds.
    /// </summary>
    private void ReadLayoutSettings()
    {
      if (this.DesignMode)
        return;

      m_layoutFiles.Clear();
      m_layoutVisible.Clear();

      var srv = new GH_SettingsServer("grasshopper_ribbon");
      var count = srv.GetValue("LayoutCount", 0);
      for (var i = 0; i < count; i++)
      {
        try
        {
          var path = srv.GetValue("Layout:" + i, string.Empty);
          var visible = srv.GetValue("Visible:" + i, true);

          if (string.IsNullOrEmpty(path))
            continue;

          AddLayout(path, visible);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// The store is cleared before writing so that keys from a longer earlier list do not remain.
    /// For example, after shrinking from 3 layouts to 2, "Layout:2" would otherwise be read back on
    /// the next load.
    /// </summary>
    private void WriteLayoutSettings()
    {
      if (this.DesignMode)
        return;

      var srv = new GH_SettingsServer("grasshopper_ribbon");
      srv.Clear();
      srv.SetValue("LayoutCount", m_layoutFiles.Count);

      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        srv.SetValue("Layout:" + i, m_layoutFiles[i]);
        srv.SetValue("Visible:" + i, m_layoutVisible[i]);
      }

      srv.WritePersistentSettings();
    }

    public void AddLayout(string file)
    {
      AddLayout(file, true);
    }
    /// <summary>
    /// An empty path throws ArgumentNullException, the same as null. Removing the path first keeps
    /// each path in the list once and moves a re-added path to the end. This method does not
    /// rebuild the ribbon; callers call PopulateRibbon afterwards.
    /// </summary>
    public void AddLayout(string file, bool visible)
    {
      if (file == null)
        throw new ArgumentNullException("file");
      if (file.Length == 0)
        throw new ArgumentNullException("file");
      
      this.RemoveLayout(file);
      m_layoutFiles.Add(file);   
      m_layoutVisible.Add(visible);

      // Install a file system watcher for the file in question.
      // This allows us to recognize changes to the layout and update
      // the user interface when approriate.
      GH_FileSystemEventServer.AddWatcher(this, file, this.LayoutFileEvent);
    }

    /// <summary>
    /// Any change to any watched file rebuilds the whole ribbon. The path argument is not used.
    /// </summary>
    private void LayoutFileEvent(string path)
    {
      PopulateRibbon();
    }

    /// <summary>
    /// The path is matched without regard to case. Because AddLayout keeps each path unique, at
    /// most one entry is removed. The method returns true only if an entry was found, and it does
    /// not rebuild the ribbon.
    /// </summary>
    public bool RemoveLayout(string file)
    {
      if (file == null)
        throw new ArgumentNullException("file");
      if (file.Length == 0)
        throw new ArgumentNullException("file");

      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (m_layoutFiles[i].Equals(file, StringComparison.OrdinalIgnoreCase))
        {
          m_layoutFiles.RemoveAt(i);
          m_layoutVisible.RemoveAt(i);
          GH_FileSystemEventServer.RemoveWatcher(this, file);
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// This removes the watcher for every path before the lists are emptied, and it does not
    /// rebuild the ribbon.
    /// </summary>
    public void RemoveAllLayouts()
    {
      foreach (var path in m_layoutFiles)
        GH_FileSystemEventServer.RemoveWatcher(this, path);
      m_layoutFiles.Clear();
      m_layoutVisible.Clear();
    }

    /// <summary>
    /// ShowLayout and HideLayout only change the flag. Neither rebuilds the ribbon, and both ignore
    /// unknown paths. The change is saved when the handle is destroyed.
    /// </summary>
    public void ShowLayout(string path)
    {
      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (m_layoutFiles[i].Equals(path, StringComparison.OrdinalIgnoreCase))
        {
          m_layoutVisible[i] = true;
          return;
        }
      }
    }
    public void HideLayout(string path)
    {
      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (m_layoutFiles[i].Equals(path, StringComparison.OrdinalIgnoreCase))
        {
          m_layoutVisible[i] = false;
          return;
        }
      }
    }

    /// <summary>
    /// The caller gets a new list, so changing it does not affect the loaded layouts.
    /// </summary>
    public List<string> Layouts
    {
      get { return new List<string>(m_layoutFiles); }
    }

    public bool IsLayoutLoaded(string file)
    {
      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (m_layoutFiles[i].Equals(file, StringComparison.OrdinalIgnoreCase))
          return true;
      }
      return false;
    }
    /// <summary>
    /// An unknown path reports false, the same as a loaded but hidden layout.
    /// </summary>
    public bool IsLayoutVisible(string file)
    {
      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (m_layoutFiles[i].Equals(file, StringComparison.OrdinalIgnoreCase))
          return m_layoutVisible[i];
      }
      return false;
    }

    /// <summary>
    /// The drag is accepted as a copy if any dropped path ends in ".ghlayout". Equals here is
    /// ordinal and case-sensitive, so ".GHLAYOUT" is not accepted.
    /// </summary>
    private void GH_RibbonControl_DragEnter(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        var strs = (string[])e.Data.GetData(DataFormats.FileDrop);
        foreach (var p in strs)
        {
          if (System.IO.Path.GetExtension(p).Equals(".ghlayout"))
          {
            e.Effect = DragDropEffects.Copy;
            return;
          }
        }
      }
      e.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// Existence and extension are checked again for each file, because DragEnter accepts the drag
    /// if only one file qualifies. A file whose AddLayout throws is skipped. The ribbon is rebuilt
    /// once, and only if at least one file was added.
    /// </summary>
    private void GH_RibbonControl_DragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        var strs = (string[])e.Data.GetData(DataFormats.FileDrop);
        var any = false;
        foreach (var p in strs)
        {
          try
          {
            if (!System.IO.File.Exists(p))
              continue;

            if (!System.IO.Path.GetExtension(p).Equals(".ghlayout"))
              continue;

            AddLayout(p);
            any = true;
          }
          catch (Exception)
          {
          }
        }

        if (any)
          PopulateRibbon();
      }
    }

    /// <summary>
    /// The active tab name is captured before Tabs.Clear so the same tab can be selected again
    /// after the rebuild. Visible layout files are read in list order. A missing file, a file that
    /// throws, or a failed Deserialize is skipped.
    /// </summary>
    public void PopulateRibbon()
    {
      if (this.DesignMode)
        return;

      var activename = this.ActiveTabName;
      this.Tabs.Clear();

      var layouts = new List<GH_Layout>();

      for (var i = 0; i < m_layoutFiles.Count; i++)
      {
        if (!m_layoutVisible[i])
          continue;

        if (!System.IO.File.Exists(m_layoutFiles[i]))
          continue;

        try
        {
          var layout = new GH_Layout();
          if (layout.Deserialize(m_layoutFiles[i]))
          {
            layouts.Add(layout);
          }
        }
        catch (Exception)
        {
        }
      }

      // The component server's complete layout is used only when no layout file loaded, so hiding
      // every layout still leaves a full ribbon.
      if (layouts.Count == 0)
        layouts.Add(Grasshopper.Instances.ComponentServer.CompleteRibbonLayout);

      // Tabs and panels from different layouts merge by name. An item is skipped when its panel
      // already holds the same id with the same exposure, so the same id with a different exposure
      // is added again.
      foreach (var layout in layouts)
      {
        foreach (var layoutTab in layout.Tabs)
        {
          var tab = this.EnsureTab(layoutTab.Name);

          foreach (var layoutPanel in layoutTab.Panels)
          {
            var panel = tab.EnsurePanel(layoutPanel.Name);

            foreach (var layoutItem in layoutPanel.Items)
            {
              if (panel.Contains(layoutItem.Id, layoutItem.Exposure))
                continue;

              var proxy = Grasshopper.Instances.ComponentServer.EmitObjectProxy(layoutItem.Id);

              if (proxy == null)
                continue;

              // Exposure, category and subcategory are taken from the layout's tab and panel
              // rather than the component's own description. They are set on the proxy that
              // DuplicateProxy returns.
              proxy = proxy.DuplicateProxy();
              proxy.Exposure = layoutItem.Exposure;

              proxy.Desc.Category = layoutTab.Name;
              proxy.Desc.SubCategory = layoutPanel.Name;

              panel.AddItem(new GH_RibbonItem(proxy));
            }
          }
        }
      }

      if (this.m_tabs.Count == 0)
        return;

      // The first tab becomes visible as a fallback. The ActiveTabName setter below then moves the
      // selection to the previous tab if a tab with that name still exists.
      this.m_tabs[0].Visible = true;

      foreach (var tab in this.m_tabs)
      {
        // Panels are sorted after every layout has been merged, so items added by later layouts
        // take their sorted place.
        foreach (var panel in tab.Panels)
          panel.Sort();
      }

      this.ActiveTabName = activename;
      this.LayoutRibbon();
      this.Refresh();
    }

    /// <summary>
    /// Tab layout always goes through the dynamic routine.
    /// </summary>
    public void LayoutRibbon()
    {
      LayoutTabsDynamic();
    }

    /// <summary>
    /// Each grip is the measured text width plus 18 pixels, and 22 pixels high. The offset is
    /// clamped between the client width minus the total width and 0. Example: with a client width
    /// of 500 and a total of 700, the offset stays within -200 to 0.
    /// </summary>
    private void LayoutTabsClassic()
    {
      var xpos = 0;
      var width = 0;

      foreach (var tab in m_tabs)
      {
        var fs = Grasshopper.Kernel.GH_FontServer.MeasureString(tab.NameFull, this.Font);

        tab.Grip = new Rectangle(xpos, 0, Convert.ToInt32(fs.Width + 18), 22);
        width += tab.Grip.Width;
        xpos = tab.Grip.Right;

        tab.Region = this.ClientRectangle;

        if (tab.Visible)
          tab.PerformLayout();
      }

      if (m_tabs.Count > 0)
      {
        // Dragging is allowed only when the last grip ends past the right edge of the control.
        if (m_tabs[m_tabs.Count - 1].Grip.Right > this.ClientSize.Width)
        {
          m_tabAllowDrag = true;
        }
        else
        {
          m_tabAllowDrag = false;
        }

        m_tabOffset = Math.Max(m_tabOffset, this.ClientSize.Width - width);
        m_tabOffset = Math.Min(m_tabOffset, 0);

        foreach (var tab in m_tabs)
        {
          var grip = tab.Grip;
          grip.X += m_tabOffset;
          tab.Grip = grip;
        }
      }
    }

    /// <summary>
    /// In icon mode each tab shows its icon, or its symbol when it has no icon. In text mode all
    /// tabs first show full names. If that is too wide, tabs switch to short names one at a time
    /// from the last tab towards the first, until the total fits. If every short name is still too
    /// wide, tabs switch to symbols in the same order.
    /// </summary>
    private void LayoutTabsDynamic()
    {
      m_tabOffset = 0;
      m_tabAllowDrag = false;
      int wid = ClientRectangle.Width;

      if (CentralSettings.RibbonDrawTabIcons)
      {
        foreach (var tab in m_tabs)
        {
          if (tab.HasIcon)
            tab.DisplayStyle = GH_TabDisplay.Icon;
          else
            tab.DisplayStyle = GH_TabDisplay.Symbol;
        }
      }
      else
      {
        foreach (var tab in m_tabs)
          tab.DisplayStyle = GH_TabDisplay.FullName;
        if (TotalTabWidth() > wid)
        {
          bool fits = false;
          // Example: five tabs are 620 pixels wide in a 600-pixel control. The last tab gets its
          // short name; if the total is now 590, the loop stops and the other four keep their full
          // names.
          for (int i = m_tabs.Count - 1; i >= 0; i--)
          {
            m_tabs[i].DisplayStyle = GH_TabDisplay.ShortName;
            if (TotalTabWidth() <= wid)
            {
              fits = true;
              break;
            }
          }
          if (!fits)
          {
            for (int i = m_tabs.Count - 1; i >= 0; i--)
            {
              m_tabs[i].DisplayStyle = GH_TabDisplay.Symbol;
              if (TotalTabWidth() <= wid)
                break;
            }
          }
        }
      }

      // Grips are placed edge to edge from x=0, each 22 pixels high. Every tab gets the whole
      // client area as its region, but only the visible tab lays out its panels.
      int x = 0;

      foreach (var tab in m_tabs)
      {
        int w = tab.ComputeTabSize(Font).Width;
        tab.Grip = new Rectangle(x, 0, w, 22);
        x += w;

        tab.Region = ClientRectangle;

        if (tab.Visible)
          tab.PerformLayout();
      }
    }

    /// <summary>
    /// The widths come from ComputeTabSize under each tab's current DisplayStyle, which is why the
    /// dynamic layout calls this again after every style change.
    /// </summary>
    private int TotalTabWidth()
    {
      int result = 0;
      foreach (var tab in m_tabs)
      {
        int width = tab.ComputeTabSize(Font).Width;
        result += width;
      }
      return result;
    }

    private void GH_RibbonControl_SizeChanged(object sender, EventArgs e)
    {
      LayoutRibbon();
    }

    /// <summary>
    /// Given a specific height value, determines what the closest height
    /// the ribbon component can be to that height.
    /// </summary>
    /// <param name="h">Height to fit inside.</param>
    /// <returns>Ribbon will be as high as possible without exceeding h.</returns>
    public int NearestHeight(int h)
    {
      // With no active tab or no panels, h is returned unchanged. The grip height is the part of
      // the current height outside the first panel. Example: Height 150 with a panel region 128
      // high gives 22. For h=200, the panel is asked for its desired height within 178, and 22 is
      // added back to the result. Only the first panel is consulted.
      if (this.ActiveTab == null)
        return h;
      if (this.ActiveTab.Panels.Count == 0)
        return h;

      int gripHeight = this.Height - this.ActiveTab.Panels[0].Region.Height;
      int baseHeight = h - gripHeight;

      GH_RibbonPanel panel = this.ActiveTab.Panels[0];
      baseHeight = panel.DesiredHeight(baseHeight);

      return baseHeight + gripHeight;
    }

    /// <summary>
    /// Width is never constrained: the requested width is returned as is.
    /// </summary>
    public int NearestWidth(int w)
    {
      return w;
    }

    /// <summary>
    /// Any pressed mouse button clears the focus. Otherwise the code hit-tests the visible panels
    /// and items of the first visible tab only. Because of the two breaks, it stops after the first
    /// panel that contains the point, even if no item there was hit. Hovering the item that is
    /// already focused returns none.
    /// </summary>
    protected GH_RibbonControlFocusResult DetermineFocusItem(MouseEventArgs e)
    {
      if (e.Button!=MouseButtons.None)
      {
        if (m_focus_item!=null)
        {
          m_focus_item = null;
          return GH_RibbonControlFocusResult.unfocused;
        } else
          return GH_RibbonControlFocusResult.none;
      }

      foreach (GH_RibbonTab tab in m_tabs)
      {
        if (!tab.Visible)
          continue;

        foreach (var panel in tab.Panels)
        {
          if (!panel.Visible)
            continue;
          if (!panel.Contains(e.Location))
            continue;

          foreach (var item in panel.AllItems)
          {
            if (!item.Visible)
              continue;
            if (!item.Contains(e.Location))
              continue;

            if (ReferenceEquals(m_focus_item, item))
              return GH_RibbonControlFocusResult.none;

            m_focus_item = item;
            return GH_RibbonControlFocusResult.focused;
          }
          break;
        }
        break;
      }

      if (m_focus_item!=null)
      {
        m_focus_item = null;
        return GH_RibbonControlFocusResult.unfocused;
      } else
        return GH_RibbonControlFocusResult.none;
    }

    /// <summary>
    /// The focus is cleared if the cursor has left the item. The frame grows by one pixel and then
    /// loses one pixel of width and height, because DrawRectangle draws one pixel past the right
    /// and bottom edges. This keeps the outline inside the enlarged area.
    /// </summary>
    public void RenderFocusRectangle(System.Drawing.Graphics g)
    {
      if (m_focus_item==null)
        return;
      if (!m_focus_item.Contains(this.PointToClient(Cursor.Position)))
      {
        m_focus_item = null;
        return;
      }

      System.Drawing.Rectangle frame = m_focus_item.ContentRegion;
      frame.Inflate(1, 1);
      frame.Width--;
      frame.Height--;

      System.Drawing.SolidBrush b = new SolidBrush(Color.FromArgb(184, 191, 211));
      System.Drawing.Pen p = new Pen(Color.FromArgb(10, 36, 106));

      g.FillRectangle(b, frame);
      g.DrawRectangle(p, frame);

      b.Dispose();
      p.Dispose();
    }

    public bool AmIFocused(GH_RibbonItem item)
    {
      return ReferenceEquals(item, m_focus_item);
    }

    /// <summary>
    /// The setter clamps the value to at least 20 and saves it to settings. For example, setting 5
    /// stores 20.
    /// </summary>
    public int TooltipDelay
    {
      get { return m_tooltipDelay; }
      set
      {
        m_tooltipDelay = Math.Max(value, 20);
        Grasshopper.Instances.Settings.SetValue("Ribbon.TooltipDelay", m_tooltipDelay);
      }
    }

    public IGH_RibbonInteractiveObject ActiveObject
    {
      get
      {
        return this.m_activeObject;
      }
      set
      {
        this.m_activeObject = value;
      }
    }

    public bool IsActiveObject
    {
      get
      {
        return this.m_activeObject != null;
      }
    }

    /// <summary>
    /// A captured active object gets the press, and nothing else does. Otherwise, a right press in
    /// the 22-pixel tab strip while dragging is allowed only arms a drag and is not passed to the
    /// tab. The tab may return an active object through the arguments, and that object then
    /// captures the following events.
    /// </summary>
    private void GH_RibbonControl_MouseDown(object sender, MouseEventArgs e)
    {
      if (!this.Enabled)
        return;

      GH_RibbonMouseEventArgs arg = new GH_RibbonMouseEventArgs(e, this.ActiveObject);
      if (this.IsActiveObject)
      {
        switch (ActiveObject.MouseDown(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.Release)
          this.ActiveObject = null;
      } else
      {
        if (m_tabAllowDrag && e.Y < 22 && e.Button == MouseButtons.Right)
        {
          m_dragMode = GH_RibbonControlMouseDrag.AboutToDrag;
          m_dragOffset = e.X - m_tabOffset;
          return;
        }

        GH_RibbonTab tab = this.ActiveTab;
        if (tab == null)
          return;
        switch (tab.MouseDown(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.IsActiveObject)
          this.ActiveObject = arg.ActiveObject;
      }
    }

    /// <summary>
    /// The control repaints when the hovered grip changes. TabHoverIndex itself is recomputed only
    /// in OnPaintBackground, not here.
    /// </summary>
    private void GH_RibbonControl_MouseMove(object sender, MouseEventArgs e)
    {
      if (!this.Enabled)
        return;

      int idx = TabIndexAtPoint(e.Location);
      if (idx != TabHoverIndex)
        this.Invalidate();

      // The first move after an armed press starts the drag. Each later move shifts the tabs,
      // relays out and redraws. No events reach the tab during a drag.
      if (m_dragMode == GH_RibbonControlMouseDrag.AboutToDrag)
      {
        Grasshopper.Instances.CursorServer.AttachCursor(this, "GH_DragTab");
        m_dragMode = GH_RibbonControlMouseDrag.Dragging;
      }

      if (m_dragMode == GH_RibbonControlMouseDrag.Dragging)
      {
        this.m_tabOffset = e.X - this.m_dragOffset;
        LayoutRibbon();
        this.Refresh();
      } else
      {
        // The drag-allowed cursor shows only when no button is down and the pointer is over the
        // tab strip.
        if (m_tabAllowDrag && e.Button == MouseButtons.None && e.Y < 22)
          Instances.CursorServer.AttachCursor(this, "GH_DragTabAllowed");
        else
          Instances.CursorServer.ResetCursor(this);

        GH_RibbonMouseEventArgs arg = new GH_RibbonMouseEventArgs(e, this.ActiveObject);
        if (this.IsActiveObject)
        {
          switch (ActiveObject.MouseMove(this, arg))
          {
            case GH_RibbonMouseEvent.Handled_Redraw:
              this.Refresh();
              break;
            case GH_RibbonMouseEvent.Handled:
            default:
              break;
          }
          if (arg.Release)
            this.ActiveObject = null;
        } else
        {
          GH_RibbonTab tab = this.ActiveTab;
          if (tab == null)
            return;
          switch (tab.MouseMove(this, arg))
          {
            case GH_RibbonMouseEvent.Handled_Redraw:
              this.Refresh();
              break;

            case GH_RibbonMouseEvent.Handled:
              break;

            // Only when the tab did not handle the move does it adopt any active object the tab
            // offered and update the hover focus item. A focus change triggers a repaint.
            default:
              if (arg.IsActiveObject)
                ActiveObject = arg.ActiveObject;

              switch (DetermineFocusItem(e))
              {
                case GH_RibbonControlFocusResult.focused:
                case GH_RibbonControlFocusResult.unfocused:
                  this.Invalidate();
                  break;
              }
              break;
          }
        }
      }
    }

    private void GH_RibbonControl_MouseUp(object sender, MouseEventArgs e)
    {
      if (!this.Enabled)
        return;

      // Releasing the button ends an armed or running drag and consumes the event, so the release
      // that ends a drag never reaches the tab.
      if (m_dragMode == GH_RibbonControlMouseDrag.AboutToDrag || m_dragMode == GH_RibbonControlMouseDrag.Dragging)
      {
        m_dragMode = GH_RibbonControlMouseDrag.NotDragging;
        Instances.CursorServer.ResetCursor(this);
        return;
      }

      GH_RibbonMouseEventArgs arg = new GH_RibbonMouseEventArgs(e, this.ActiveObject);
      if (this.IsActiveObject)
      {
        switch (ActiveObject.MouseUp(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.Release)
          this.ActiveObject = null;
      } else
      {
        GH_RibbonTab tab = this.ActiveTab;
        if (tab == null)
          return;
        switch (tab.MouseUp(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.IsActiveObject)
          this.ActiveObject = arg.ActiveObject;
      }
    }

    /// <summary>
    /// When the active canvas is in a GH_DumpInteraction, entering the ribbon shows the
    /// "GH_AddObject" cursor. Otherwise the default cursor is restored.
    /// </summary>
    private void GH_RibbonControl_MouseEnter(object sender, EventArgs e)
    {
      this.Invalidate();
      TabHoverIndex = -1;

      if (!this.Enabled)
        return;

      GH_Canvas al = Grasshopper.Instances.ActiveCanvas;
      if (al != null && al.ActiveInteraction != null && al.ActiveInteraction is GH_DumpInteraction)
        Grasshopper.Instances.CursorServer.AttachCursor(this, "GH_AddObject");
      else
        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Clearing the focus item here means no highlight is left behind after the pointer leaves.
    /// </summary>
    private void GH_RibbonControl_MouseLeave(object sender, EventArgs e)
    {
      this.Invalidate();
      TabHoverIndex = -1;
      m_focus_item = null;
    }

    /// <summary>
    /// A left click on an inactive tab's grip switches tabs and stops; this is skipped while a drag
    /// is running. A click on the grip of the already active tab falls through to the tab itself. A
    /// right click in the 22-pixel strip opens the layout menu instead of reaching the tab.
    /// </summary>
    private void GH_RibbonControl_MouseClick(object sender, MouseEventArgs e)
    {
      if (!this.Enabled)
        return;

      GH_RibbonMouseEventArgs arg = new GH_RibbonMouseEventArgs(e, this.ActiveObject);
      if (this.IsActiveObject)
      {
        switch (ActiveObject.MouseClick(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.Release)
          this.ActiveObject = null;
      } else
      {
        // User left click; change tab.
        if (e.Button == MouseButtons.Left && m_dragMode!=GH_RibbonControlMouseDrag.Dragging)
        {
          foreach (GH_RibbonTab tab in m_tabs)
          {
            if (tab.Grip.Contains(e.Location))
            {
              if (!ReferenceEquals(tab, ActiveTab))
              {
                ActiveTab = tab;
                return;
              }
            }
          }
        }

        // User right click; layout.
        if (e.Button == MouseButtons.Right)
        {
          Rectangle tabarea = this.ClientRectangle;
          tabarea.Height = 22;

          if (tabarea.Contains(e.Location))
          {
            ToolStripDropDown menu = CreateRibbonLayoutMenu();
            menu.Show(this, e.Location);
            return;
          }
        }

        GH_RibbonTab tab2 = this.ActiveTab;
        if (tab2 == null)
          return;
        switch (tab2.MouseClick(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.IsActiveObject)
          this.ActiveObject = arg.ActiveObject;
      }
    }

    private void GH_RibbonControl_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (!this.Enabled)
        return;

      GH_RibbonMouseEventArgs arg = new GH_RibbonMouseEventArgs(e, this.ActiveObject);
      if (this.IsActiveObject)
      {
        switch (ActiveObject.MouseDoubleClick(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.Release)
          this.ActiveObject = null;
      } else
      {
        GH_RibbonTab tab = this.ActiveTab;
        if (tab == null)
          return;
        switch (tab.MouseDoubleClick(this, arg))
        {
          case GH_RibbonMouseEvent.Handled_Redraw:
            this.Refresh();
            break;
          case GH_RibbonMouseEvent.Handled:
          default:
            break;
        }
        if (arg.IsActiveObject)
          this.ActiveObject = arg.ActiveObject;
      }
    }

    /// <summary>
    /// The first item's label names the display mode the ribbon would switch to. Each loaded layout
    /// file, hidden or shown, gets a custom 200 by 22 menu item bound to this ribbon.
    /// </summary>
    public ToolStripDropDown CreateRibbonLayoutMenu()
    {
      ToolStripDropDownMenu menu = new ToolStripDropDownMenu();

      if (CentralSettings.RibbonDrawTabIcons)
        GH_DocumentObject.Menu_AppendItem(menu, "Display as text", Menu_TabIconsClicked);
      else
        GH_DocumentObject.Menu_AppendItem(menu, "Display as icons", Menu_TabIconsClicked);

      GH_DocumentObject.Menu_AppendSeparator(menu);

      GH_DocumentObject.Menu_AppendItem(menu, "Create layout…", Menu_CreateLayout, Grasshopper.Resources.Res_MainMenu.RibbonLayout_20x20);
      GH_DocumentObject.Menu_AppendItem(menu, "Import layouts…", Menu_ImportLayouts, Grasshopper.Resources.Res_MainMenu.Open_20x20);

      if (m_layoutFiles.Count > 0)
      {
        GH_DocumentObject.Menu_AppendSeparator(menu);

        foreach (string file in m_layoutFiles)
        {
          GH_LayoutMenuItem item = new GH_LayoutMenuItem();
          item.BackColor = SystemColors.Window;
          item.Ribbon = this;
          item.LayoutFile = file;
          item.Width = 200;
          item.Height = 22;

          GH_DocumentObject.Menu_AppendCustomItem(menu, item, null);
        }
      }

      return menu;
    }

    /// <summary>
    /// This flips the shared setting, then relays out so every tab's DisplayStyle is recomputed.
    /// </summary>
    private void Menu_TabIconsClicked(object sender, EventArgs e)
    {
      CentralSettings.RibbonDrawTabIcons = !CentralSettings.RibbonDrawTabIcons;
      LayoutRibbon();
      Invalidate();
    }

    /// <summary>
    /// Files are added one at a time, and a file that throws is skipped. The ribbon is rebuilt once
    /// at the end, even if no file was added.
    /// </summary>
    private void Menu_ImportLayouts(object sender, EventArgs e)
    {
      OpenFileDialog ofd = new OpenFileDialog();
      ofd.Filter = "Grasshopper layout (*.ghlayout)|*.ghlayout";
      ofd.Title = "Import Grasshopper ribbon layouts";

      if (ofd.ShowDialog(this.FindForm()) != DialogResult.OK)
        return;
      if (ofd.FileNames == null)
        return;

      foreach (string file in ofd.FileNames)
      {
        try
        {
          this.AddLayout(file);
        } catch (Exception)
        {
        }
      }

      this.PopulateRibbon();
    }

    /// <summary>
    /// The editor opens without blocking and starts from the complete component layout. When the
    /// hosting form is a GH_DocumentEditor, the dialog is also registered with its FormShepard.
    /// </summary>
    private void Menu_CreateLayout(object sender, EventArgs e)
    {
      GH_RibbonLayoutEditorDialog dialog = new GH_RibbonLayoutEditorDialog();
      dialog.LayoutControl.RibbonLayout = Grasshopper.Instances.ComponentServer.CompleteRibbonLayout;
      GH_WindowsFormUtil.CenterFormOnCursor(dialog, true);
      dialog.Show(this.FindForm());

      GH_DocumentEditor docEditor = this.FindForm() as GH_DocumentEditor;

      if (docEditor != null)
        docEditor.FormShepard.RegisterForm(dialog);
    }

    /// <summary>
    /// Over a tab grip, the tooltip gives the tab's name, icon, a count summary and an icon sample.
    /// For example, one panel with 3 items reads "This tab contains 1 panel and 3 components".
    /// Otherwise nothing is shown while a button is held, and in all other cases the active tab
    /// fills in the tooltip.
    /// </summary>
    private void GH_Tooltip_PopulateTooltip(object sender, GH_TooltipDisplayEventArgs e)
    {
      if (!this.Enabled)
        return;

      // Is the cursor over any of the tabs?
      foreach (GH_RibbonTab tab in m_tabs)
      {
        if (tab.Grip.Contains(e.Point))
        {
          e.Title = tab.NameFull;
          e.Icon = tab.Icon;

          int num_panels = tab.Panels.Count;
          int num_items = 0;

          foreach (GH_RibbonPanel panel in tab.Panels)
            num_items += panel.AllItems.Count;

          string s1 = string.Empty;
          string s2 = string.Empty;

          if (num_panels != 1)
            s1 = "s";
          if (num_items != 1)
            s2 = "s";

          e.Text = string.Format("This tab contains {0} panel{1} and {2} component{3}", num_panels, s1, num_items, s2);
          e.Diagram = CreateIconPaletteImage(tab);
          return;
        }
      }

      if (ActiveTab == null)
        return;

      // Has the user clicked on the ribbon?
      // If so, let that panel handle the mouse and don't display anything else.
      if (System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.None)
        return;

      ActiveTab.DisplayTooltip(e);
    }

    /// <summary>
    /// The sample is a grid of 8 columns of 30-pixel cells with at most 4 rows, so it holds at most
    /// 32 icons. It returns null when no item has an icon.
    /// </summary>
    private Bitmap CreateIconPaletteImage(GH_RibbonTab tab)
    {
      List<Bitmap> icons = new List<Bitmap>();

      foreach (GH_RibbonPanel panel in tab.Panels)
      {
        foreach (GH_RibbonItem item in panel.AllItems)
        {
          if (item.Proxy == null)
            continue;
          if (item.Proxy.Icon == null)
            continue;

          icons.Add(item.Proxy.Icon);
        }
      }

      if (icons.Count == 0)
        return null;

      int wid_per_icon = 30;
      int cols = 8;
      int rows = Math.Min(4, Convert.ToInt32(Math.Ceiling(icons.Count / (double)cols)));
      int max = (cols * rows);

      Bitmap canvas = new Bitmap(cols * wid_per_icon, rows * wid_per_icon, PixelFormat.Format24bppRgb);
      Graphics G = Graphics.FromImage(canvas);

      HatchBrush b = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.FromArgb(220, 220, 220), Color.FromArgb(240, 240, 240));

      G.FillRectangle(b, 0, 0, canvas.Width + 1, canvas.Height + 1);
      b.Dispose();

      int x = 0;
      int y = 0;

      // When there are more icons than cells, the icons are sampled evenly, and the first and last
      // icons are always included. Example: with 64 icons, 32 cells are drawn. i=0 maps to icon 0
      // and i=31 maps to icon 63, because n=i/31 and q=n*63 is rounded. With a single icon the
      // divisor is clamped to 1, so q is 0.
      int total = Math.Min(icons.Count, max);
      for (int i = 0; i <= total - 1; i++)
      {
        double n = i / (double)Math.Max(1, total - 1);
        int q = Convert.ToInt32(n * (icons.Count - 1));

        if (q >= icons.Count)
          break;

        Rectangle iconframe = new Rectangle(x, y, wid_per_icon, wid_per_icon);
        GH_GraphicsUtil.RenderCenteredIcon(G, iconframe, icons[q]);
        x += wid_per_icon;

        // The position wraps to a new row after 8 cells and stops once it moves past the last row.
        if (x >= canvas.Width)
        {
          x = 0;
          y += wid_per_icon;

          if (y >= canvas.Height)
            break;
        }
      }

      G.Dispose();

      return canvas;
    }

    /// <summary>
    /// All output rectangles are reset first, so a false result leaves them empty. The first item
    /// whose proxy matches the id activates its tab and refreshes, so the regions are laid out
    /// before they are read. A hidden proxy gives false. A visible item gives the screen rectangles
    /// of its grip and icon. Otherwise the panel's dropdown is opened and searched, and it is
    /// closed and disposed if the icon is not there.
    /// </summary>
    public bool FindAndDisplayProxy(Guid id, ref Rectangle tabBox, ref Rectangle iconbox, ref GH_RibbonDropdown dropdown)
    {
      tabBox = Rectangle.Empty;
      iconbox = Rectangle.Empty;
      dropdown = null;

      foreach (GH_RibbonTab tab in Tabs)
      {
        foreach (GH_RibbonPanel panel in tab.Panels)
        {
          foreach (GH_RibbonItem item in panel.AllItems)
          {
            if (item.Proxy.Guid == id)
            {
              this.ActiveTab = tab;
              this.Refresh();

              switch (item.Proxy.Exposure)
              {
                case GH_Exposure.hidden:
                  return false;

                default:
                  if (item.Visible)
                  {
                    tabBox = this.RectangleToScreen(tab.Grip);
                    iconbox = this.RectangleToScreen(item.ContentRegion);
                    return true;
                  }

                  tabBox = this.RectangleToScreen(tab.Grip);
                  dropdown = panel.DisplayDropdown(false);

                  if (dropdown == null)
                    return false;
                  else if (dropdown.FindIconRectangle(id, ref iconbox))
                  {
                    iconbox = dropdown.RectangleToScreen(iconbox);
                    return true;
                  }
                  else
                  {
                    dropdown.Hide();
                    dropdown.Close();
                    dropdown.Dispose();
                    return false;
                  }
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// OnPaintBackground sets this value. MouseMove compares against it to decide whether a repaint
    /// is needed.
    /// </summary>
    private int TabHoverIndex { get; set; }

    /// <summary>
    /// Both lookups return the first grip that contains the point. They return null or -1 when the
    /// point is outside every grip.
    /// </summary>
    private GH_RibbonTab TabAtPoint(Point pt)
    {
      foreach (var tab in m_tabs)
      {
        if (tab.Grip.Contains(pt))
          return tab;
      }
      return null;
    }
    private int TabIndexAtPoint(Point pt)
    {
      for (int i = 0; i < m_tabs.Count; i++)
      {
        if (m_tabs[i].Grip.Contains(pt))
          return i;
      }
      return -1;
    }

    /// <summary>
    /// All of the ribbon is drawn here. In design mode only a notice is painted. Otherwise the
    /// hovered grip is highlighted only if its tab is not the active one, every tab renders itself,
    /// and a disabled control gets a hatched overlay.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (this.DesignMode)
      {
        e.Graphics.Clear(this.BackColor);
        System.Drawing.Rectangle area = this.ClientRectangle;
        area.Inflate(-10, -10);
        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
        e.Graphics.DrawString("This control is in Designmode and has limited functionality", this.Font, SystemBrushes.ControlDark, area, StringFormat.GenericTypographic);
        return;
      }

      e.Graphics.Clear(this.BackColor);
      e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      TabHoverIndex = -1;
      if (this.Enabled)
      {
        var mouse = this.PointToClient(Cursor.Position);
        if (ClientRectangle.Contains(mouse))
        {
          TabHoverIndex = TabIndexAtPoint(mouse);
          if (TabHoverIndex >= 0 && !m_tabs[TabHoverIndex].Visible)
          {
            var hot_box = m_tabs[TabHoverIndex].Grip;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            GH_GraphicsUtil.RenderHighlightBox(e.Graphics, hot_box, 3);
          }
        }
      }

      for (var i = 0; i < m_tabs.Count; i++)
        m_tabs[i].RenderTab(e.Graphics);

      if (!this.Enabled)
      {
        var hatch = new HatchBrush(HatchStyle.Percent50, Color.FromArgb(200, this.BackColor), Color.Transparent);
        e.Graphics.FillRectangle(hatch, this.ClientRectangle);
        hatch.Dispose();
      }
    }

    /// <summary>
    /// This override is left empty, so all drawing comes from OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    
    #region Component Designer generated code
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    private GH_TooltipComponent withEventsField_GH_Tooltip;
    /// <summary>
    /// The setter moves the PopulateTooltip subscription from the old tooltip component to the new
    /// one, so only the current component calls back into this ribbon.
    /// </summary>
    internal GH_TooltipComponent GH_Tooltip
    {
      get
      {
        return withEventsField_GH_Tooltip;
      }
      set
      {
        if (withEventsField_GH_Tooltip != null)
        {
          withEventsField_GH_Tooltip.PopulateTooltip -= GH_Tooltip_PopulateTooltip;
        }
        withEventsField_GH_Tooltip = value;
        if (withEventsField_GH_Tooltip != null)
        {
          withEventsField_GH_Tooltip.PopulateTooltip += GH_Tooltip_PopulateTooltip;
        }
      }
    }

    /// <summary>
    /// AllowDrop enables the layout-file drop handlers. DoubleBuffered makes painting go through an
    /// off-screen buffer. The tooltip component is bound to this control as its target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.GH_Tooltip = new GH_TooltipComponent();
      this.SuspendLayout();

      this.GH_Tooltip.Tag = null;
      this.GH_Tooltip.Target = this;

      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.DoubleBuffered = true;
      this.Name = "GH_Ribbon";
      this.Size = new System.Drawing.Size(496, 150);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
