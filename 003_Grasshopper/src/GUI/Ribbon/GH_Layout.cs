/*
 * Models a ribbon layout as a tree: a layout owns tabs, each tab owns panels, and each panel owns
 * items that point at an object Guid and carry an exposure and a selection flag. AddItem routes an
 * item into a tab and panel matched by name without regard to case, creating either one when it is
 * missing. Each level writes a count followed by numbered child chunks through the GH_IO writer
 * and reads them back the same way, and GH_Layout wraps this in an XML string or file. Copy
 * constructors copy the whole tree, and null or empty tab and panel names become "unnamed".
 */
using System;
using System.Collections.Generic;
using System.IO;

using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Rhino;

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// Comparison uses upper-invariant names, so "mesh" and "Mesh" sort as equal.
  /// </summary>
  public class GH_LayoutTab : GH_ISerializable, IComparable<GH_LayoutTab>
  {
    private string m_name;
    private bool m_selected;
    private List<GH_LayoutPanel> m_panels = new List<GH_LayoutPanel>();

    public GH_LayoutTab()
    {
      // Goes through the Name setter, so the tab starts out named "unnamed".
      this.Name = null;
    }

    /// <param name="name">The name of the tab to create.</param>
    public GH_LayoutTab(string name)
    {
      this.Name = name;
    }

    /// <summary>
    /// Deep-copy a tab
    /// </summary>
    public GH_LayoutTab(GH_LayoutTab other)
    {
      this.Name = other.Name;
      this.Selected = other.Selected;

      // Each panel is rebuilt through its own copy constructor, so editing the copy's panels or
      // items leaves the source tab untouched.
      foreach (GH_LayoutPanel panel in other.m_panels)
        this.m_panels.Add(new GH_LayoutPanel(panel));
    }

    public string Name
    {
      get { return m_name; }
      // Name is never null or empty after this, which the Equals calls and CompareTo depend on.
      set { if (string.IsNullOrEmpty(value)) m_name = "unnamed"; else m_name = value; }
    }

    public bool Selected
    {
      get { return m_selected; }
      set { m_selected = value; }
    }

    /// <summary>
    /// Returns the live list, so callers that add or remove panels change this tab directly.
    /// </summary>
    public List<GH_LayoutPanel> Panels { get { return m_panels; } }

    /// <summary>
    /// Sort the panels so that they appear in a fixed order.
    /// </summary>
    /// <param name="order">Array of panel names.</param>
    public void SortPanels(params string[] order)
    {
      // Moves the named panels to the front in the given order, and the rest keep their relative
      // order after them. For example, panels [A,B,C,D] with order ("C","A") give matching [C,A]
      // and remaining [B,D], and the reversed inserts then yield [C,A,B,D].
      if (order == null)
        return;

      List<GH_LayoutPanel> matching = new List<GH_LayoutPanel>();

      for (int i = 0; i < order.Length; ++i)
      {
        string name = order[i];
        foreach (GH_LayoutPanel panel in m_panels)
        {
          if (panel.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          {
            matching.Add(panel);
            // The break right after Remove stops the enumeration of the list just changed; without
            // it the foreach would throw.
            m_panels.Remove(panel);
            break;
          }
        }
      }

      // Inserting each panel at index 0 reverses them, so the list is reversed first to keep the
      // requested order.
      matching.Reverse();
      foreach (GH_LayoutPanel panel in matching)
        m_panels.Insert(0, panel);
    }

    public GH_LayoutPanel AddPanel()
    {
      string name = string.Empty;
      // Picks the first "Panel n" not already used, ignoring case. With "Panel 1" and "panel 2"
      // present, the result is "Panel 3".
      for (int i = 1; i <= Int32.MaxValue; i++)
      {
        name = string.Format("Panel {0}", i);
        bool ok = true;
        foreach (GH_LayoutPanel panel in m_panels)
        {
          if (panel.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          {
            ok = false;
            break;
          }
        }
        if (ok)
          return AddPanel(name);
      }
      return AddPanel(Guid.NewGuid().ToString());
    }

    /// <summary>
    /// An existing panel whose name matches without regard to case is returned instead of a
    /// duplicate being added.
    /// </summary>
    public GH_LayoutPanel AddPanel(string name)
    {
      foreach (GH_LayoutPanel panel in m_panels)
        if (panel.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          return panel;

      GH_LayoutPanel pan_panel = new GH_LayoutPanel(name);
      m_panels.Add(pan_panel);
      return pan_panel;
    }

    /// <summary>
    /// Panels have no selection flag, so only the tab and its items are cleared.
    /// </summary>
    public void Deselect()
    {
      this.Selected = false;
      foreach (GH_LayoutPanel panel in m_panels)
        foreach (GH_LayoutItem item in panel.Items)
          item.Selected = false;
    }

    /// <summary>
    /// The chunk layout is Name, Selected, PanelCount, then one "Panel" chunk per index. Read
    /// expects exactly these keys.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      writer.SetString("Name", Name);
      writer.SetBoolean("Selected", this.Selected);
      writer.SetInt32("PanelCount", this.Panels.Count);
      for (int i = 0; i < this.Panels.Count; i++)
      {
        GH_IWriter chunk = writer.CreateChunk("Panel", i);
        this.Panels[i].Write(chunk);
      }
      return true;
    }

    public bool Read(GH_IReader reader)
    {
      Name = reader.GetString("Name");
      this.Selected = reader.GetBoolean("Selected");
      int num = reader.GetInt32("PanelCount");
      // Clearing first makes Read replace the panels rather than append to them.
      this.Panels.Clear();
      for (int i = 0; i < num; i++)
      {
        GH_IReader chunk = reader.FindChunk("Panel", i);
        // Missing panel chunks are skipped, so fewer panels than PanelCount can be loaded.
        if (chunk != null)
        {
          GH_LayoutPanel item = new GH_LayoutPanel();
          item.Read(chunk);
          this.Panels.Add(item);
        }
      }
      return true;
    }

    public int CompareTo(GH_LayoutTab other)
    {
      if (other == null)
        return 1;
      return m_name.ToUpperInvariant().CompareTo(other.m_name.ToUpperInvariant());
    }
  }

  /// <summary>
  /// Named container of layout items; Name follows the same "unnamed" rule as tabs.
  /// </summary>
  public class GH_LayoutPanel : GH_ISerializable, IComparable<GH_LayoutPanel>
  {
    private string m_name;
    private List<GH_LayoutItem> m_items = new List<GH_LayoutItem>();

    public GH_LayoutPanel()
    {
      this.Name = null;
    }

    /// <param name="name">The name of the panel to create.</param>
    public GH_LayoutPanel(string name)
    {
      this.Name = name;
    }

    /// <summary>
    /// Deep-copy a panel
    /// </summary>
    public GH_LayoutPanel(GH_LayoutPanel other)
    {
      this.Name = other.Name;

      foreach (GH_LayoutItem item in other.m_items)
        this.m_items.Add(new GH_LayoutItem(item));
    }

    public string Name
    {
      get { return m_name; }
      set { if (string.IsNullOrEmpty(value)) m_name = "unnamed"; else m_name = value; }
    }
    public List<GH_LayoutItem> Items { get { return m_items; } }

    public void Sort()
    {
      // Items are ordered by the display names of the objects their Ids resolve to, looked up
      // through the component server on every comparison.
      m_items.Sort(this.SortDelegate);
    }

    private int SortDelegate(GH_LayoutItem A, GH_LayoutItem B)
    {
      IGH_ObjectProxy proxyA = Instances.ComponentServer.EmitObjectProxy(A.Id);
      IGH_ObjectProxy proxyB = Instances.ComponentServer.EmitObjectProxy(B.Id);
      // Items whose Id resolves to no proxy sort before resolved ones. If both are unresolved they
      // compare equal.
      if (proxyA == null && proxyB == null)
        return 0;
      if (proxyB == null)
        return 1;
      if (proxyA == null)
        return -1;

      // string.CompareTo is culture-sensitive, unlike the ordinal name matching used elsewhere in
      // this file.
      return proxyA.Desc.Name.CompareTo(proxyB.Desc.Name);
    }

    public bool Write(GH_IWriter writer)
    {
      writer.SetString("Name", Name);
      // Written as Name, ItemCount, then one "Item" chunk per index, mirrored by Read below.
      writer.SetInt32("ItemCount", this.Items.Count);
      for (int i = 0; i < this.Items.Count; i++)
      {
        GH_IWriter chunk = writer.CreateChunk("Item", i);
        this.Items[i].Write(chunk);
      }
      return true;
    }

    public bool Read(GH_IReader reader)
    {
      Name = reader.GetString("Name");
      this.Items.Clear();
      int num = reader.GetInt32("ItemCount");
      for (int i = 0; i < num; i++)
      {
        GH_IReader chunk = reader.FindChunk("Item", i);
        if (chunk != null)
        {
          GH_LayoutItem item = new GH_LayoutItem();
          item.Read(chunk);
          this.Items.Add(item);
        }
      }
      return true;
    }

    public int CompareTo(GH_LayoutPanel other)
    {
      if (other == null)
        return 1;
      return m_name.ToUpperInvariant().CompareTo(other.m_name.ToUpperInvariant());
    }
  }

  /// <summary>
  /// Refers to an object only by Guid; its name and icon come from the component server when
  /// needed.
  /// </summary>
  public class GH_LayoutItem : GH_ISerializable
  {
    private Guid m_id;
    private bool m_selected;
    private GH_Exposure m_exposure;

    public GH_LayoutItem()
    {
      // Empty Guid and hidden exposure hold until Read or another constructor supplies real
      // values.
      m_id = Guid.Empty;
      m_exposure = GH_Exposure.hidden;
    }

    /// <summary>
    /// Initialize a new Ribbon Item wrapper.
    /// </summary>
    /// <param name="objectId">Guid of the object pointed to by this item.</param>
    /// <param name="exposure">Exposure for this item.</param>
    public GH_LayoutItem(Guid objectId, GH_Exposure exposure)
    {
      m_id = objectId;
      m_exposure = exposure;
    }

    /// <summary>
    /// Deep-copy an item
    /// </summary>
    public GH_LayoutItem(GH_LayoutItem other)
    {
      m_id = other.m_id;
      m_selected = other.m_selected;
      m_exposure = other.m_exposure;
    }

    /// <summary>
    /// Retrieves the Object Guid, as passed in the constructor.
    /// </summary>
    public Guid Id { get { return m_id; } }

    public bool Selected
    {
      get { return m_selected; }
      set { m_selected = value; }
    }

    public GH_Exposure Exposure
    {
      get { return m_exposure; }
      set { m_exposure = value; }
    }

    public bool Write(GH_IWriter writer)
    {
      writer.SetGuid("ID", this.Id);
      writer.SetBoolean("Selected", this.Selected);
      // Exposure is stored as its integer value. The cast back in Read accepts any integer,
      // including ones the enum does not name.
      writer.SetInt32("Exposure", (int)this.Exposure);
      return true;
    }

    public bool Read(GH_IReader reader)
    {
      m_id = reader.GetGuid("ID");
      m_selected = reader.GetBoolean("Selected");
      m_exposure = (GH_Exposure)reader.GetInt32("Exposure");
      return true;
    }
  }

  /// <summary>
  /// This class represents a single, complete, self-supporting Ribbon Layout.
  /// Layout are complete XML/GH_IO serialisableInterface implementations as long as object guids
  /// have been correctly assigned.
  /// </summary>
  public class GH_Layout : GH_ISerializable
  {
    /// <summary>
    /// Null until set directly or by a successful Deserialize; Name is derived from it.
    /// </summary>
    private string m_path;
    private List<GH_LayoutTab> m_tabs = new List<GH_LayoutTab>();

    /// <summary>
    /// Initialises a new Ribbon Layout.
    /// </summary>
    public GH_Layout()
    {
    }

    /// <summary>
    /// Deep-copy a layout
    /// </summary>
    public GH_Layout(GH_Layout other)
    {
      // The path is copied too, so the copy reports the same Name as the source.
      this.FilePath = other.FilePath;

      foreach (GH_LayoutTab tab in other.Tabs)
        this.Tabs.Add(new GH_LayoutTab(tab));
    }

    public string Name
    {
      get
      {
        // Name is the file name without its extension, for example "Custom" for a path ending in
        // "Custom.xml". An empty path, or one the Path call rejects, gives "unnamed".
        if (string.IsNullOrEmpty(FilePath))  // empty path
          return "unnamed";

        try { return Path.GetFileNameWithoutExtension(this.FilePath); }
        catch { return "unnamed"; }
      }
    }
    public string FilePath { get { return m_path; } set { m_path = value; } }

    /// <summary>
    /// Retrieves a handle to the List of Tabs in this Layout.
    /// </summary>
    public List<GH_LayoutTab> Tabs { get { return m_tabs; } }

    /// <summary>
    /// Retrieve a Tab by its name.
    /// This function is case-insensitive.
    /// </summary>
    /// <param name="name">Name of the tab to look for.</param>
    public GH_LayoutTab FindTab(string name)
    {
      // Returns the first tab whose name matches without regard to case, or null when none does.
      foreach (GH_LayoutTab tab in m_tabs)
        if (tab.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          return tab;
      return null;
    }

    /// <summary>
    /// Gets the total number of Tabs in this Layout.
    /// </summary>
    public int TabCount { get { return Tabs.Count; } }

    /// <summary>
    /// Gets the total number of Panels in this Layout.
    /// </summary>
    public int PanelCount
    {
      get
      {
        int pC = 0;
        foreach (GH_LayoutTab tab in Tabs) pC += tab.Panels.Count;
        return pC;
      }
    }

    /// <summary>
    /// Gets the total number of items in this Layout.
    /// </summary>
    public int ItemCount
    {
      get
      {
        int iC = 0;
        foreach (GH_LayoutTab tab in Tabs)
          foreach (GH_LayoutPanel panel in tab.Panels)
            iC += panel.Items.Count;
        return iC;
      }
    }

    /// <summary>
    /// Gets access to a read-only list of all items in this Layout.
    /// </summary>
    public IEnumerable<GH_LayoutItem> Items
    {
      get
      {
        // Builds a fresh snapshot on each call in tab, panel and item order, so later additions
        // don't appear in it. The items themselves are shared, so setting Selected on one changes
        // the layout.
        List<GH_LayoutItem> rc = new List<GH_LayoutItem>();
        foreach (GH_LayoutTab tab in Tabs)
          foreach (GH_LayoutPanel panel in tab.Panels)
            foreach (GH_LayoutItem item in panel.Items)
              rc.Add(item);
        rc.TrimExcess();
        return rc.AsReadOnly();
      }
    }

    public GH_LayoutTab AddTab()
    {
      string name = string.Empty;
      // Same naming scheme as GH_LayoutTab.AddPanel, producing "Tab 1", "Tab 2" and so on.
      for (int i = 1; i <= Int32.MaxValue; i++)
      {
        name = string.Format("Tab {0}", i);
        bool ok = true;
        foreach (GH_LayoutTab tab in m_tabs)
        {
          if (tab.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          {
            ok = false;
            break;
          }
        }
        if (ok)
          return AddTab(name);
      }
      return AddTab(Guid.NewGuid().ToString());
    }

    public GH_LayoutTab AddTab(string name)
    {
      foreach (GH_LayoutTab tab in Tabs)
        if (tab.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
          return tab;

      GH_LayoutTab pan_tab = new GH_LayoutTab(name);
      Tabs.Add(pan_tab);
      // Only a tab added through AddTab into an empty layout is selected here; tabs created by
      // AddItem start unselected.
      if (Tabs.Count == 1)
      {
        // First tab should be alive and selected.
        pan_tab.Selected = true;
      }
      return pan_tab;
    }

    public void AddItem(string category, string subcategory, Guid id)
    {
      AddItem(category, subcategory, new GH_LayoutItem(id, GH_Exposure.primary));
    }
    public void AddItem(string category, string subcategory, Guid id, GH_Exposure exposure)
    {
      AddItem(category, subcategory, new GH_LayoutItem(id, exposure));
    }
    /// <summary>
    /// No check is made for an item with the same Id already in the panel, so adding one twice
    /// leaves two entries.
    /// </summary>
    public void AddItem(string category, string subcategory, GH_LayoutItem item)
    {
      if (item == null)
        throw new ArgumentNullException("item");
      // Null or empty names fall back to "Misc" and "Default" before matching, so such items share
      // one tab and panel.
      if (string.IsNullOrEmpty(category))
        category = "Misc";
      if (string.IsNullOrEmpty(subcategory))
        subcategory = "Default";

      GH_LayoutTab target_tab = null;
      foreach (GH_LayoutTab tab in Tabs)
      {
        if (tab.Name.Equals(category, StringComparison.OrdinalIgnoreCase))
        {
          target_tab = tab;
          break;
        }
      }
      if (target_tab == null)
      {
        target_tab = new GH_LayoutTab(category);
        m_tabs.Add(target_tab);
      }

      GH_LayoutPanel target_panel = null;
      foreach (GH_LayoutPanel panel in target_tab.Panels)
      {
        if (panel.Name.Equals(subcategory, StringComparison.OrdinalIgnoreCase))
        {
          target_panel = panel;
          break;
        }
      }
      if (target_panel == null)
      {
        target_panel = new GH_LayoutPanel(subcategory);
        target_tab.Panels.Add(target_panel);
      }

      target_panel.Items.Add(item);
    }

    /// <summary>
    /// Failures of any kind come back as null instead of an exception.
    /// </summary>
    public string Serialize()
    {
      try
      {
        GH_LooseChunk chunk = new GH_LooseChunk("RibbonLayout");
        // The root chunk is named "RibbonLayout", the same name Deserialize builds its chunk with.
        if (this.Write(chunk) == false) return null;
        return chunk.Serialize_Xml();
      }
      catch (Exception)
      {
        return null;
      }
    }
    public bool Serialize(string filepath)
    {
      try
      {
        string xml = Serialize();
        if (xml == null) return false;
        // WriteAllText replaces any existing file at this path.
        System.IO.File.WriteAllText(filepath, xml);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
    public bool Deserialize(string filepath)
    {
      try
      {
        // A missing or empty file returns false before Read runs, so the current tabs and path
        // stay as they were.
        if (!System.IO.File.Exists(filepath)) return false;
        string xml = System.IO.File.ReadAllText(filepath);
        if (xml == null) return false;
        if (xml.Length == 0) return false;
        GH_LooseChunk chunk = new GH_LooseChunk("RibbonLayout");
        chunk.Deserialize_Xml(xml);
        bool rc = this.Read(chunk);
        // Set after Read because Read resets FilePath to null.
        FilePath = filepath;
        return rc;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public bool Write(GH_IWriter writer)
    {
      writer.SetInt32("TabCount", m_tabs.Count);
      for (int i = 0; i < m_tabs.Count; i++)
      {
        GH_IWriter chunk = writer.CreateChunk("Tab", i);
        this.Tabs[i].Write(chunk);
      }
      return true;
    }

    public bool Read(GH_IReader reader)
    {
      // A layout read from a chunk is detached from any file until a caller sets FilePath.
      FilePath = null;
      Tabs.Clear();
      int num = reader.GetInt32("TabCount");
      for (int i = 0; i < num; i++)
      {
        GH_IReader chunk = reader.FindChunk("Tab", i);
        if (chunk != null)
        {
          GH_LayoutTab item = new GH_LayoutTab();
          item.Read(chunk);
          this.Tabs.Add(item);
        }
      }
      return true;
    }
  }
}
