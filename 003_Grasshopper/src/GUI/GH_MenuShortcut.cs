/*
 * Holds a backslash-separated menu path together with shortcut keys and display text, applies them
 * to the matching item of a MenuStrip, and saves or loads them through GH_IO. ApplyToMenu splits
 * the path, finds the top-level item by exact text, and then descends one drop-down level per
 * remaining segment. The shortcut is set only when the resolved item is in the filter and has no
 * children of its own. Write stores the key value by its enum name and leaves out empty fields.
 * Read resets every field first and parses that name back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Describes a shortcut assigned to a menu item identified by its path.
  /// </summary>
  public class GH_MenuShortcut : GH_ISerializable
  {
    private string m_path;
    private Keys m_shortcut;
    private string m_shortcutText;

    #region Constructors
    public GH_MenuShortcut()
    {
      m_path = null;
      m_shortcut = Keys.None;
      m_shortcutText = null;
    }
    public GH_MenuShortcut(string itemPath)
    {
      m_path = itemPath;
      m_shortcut = Keys.None;
      m_shortcutText = null;
    }
    public GH_MenuShortcut(string itemPath, Keys shortcut, string shortcutText)
    {
      m_path = itemPath;
      m_shortcut = shortcut;
      m_shortcutText = shortcutText;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the backslash separated path of the menu item.
    /// </summary>
    public string ItemPath
    {
      get { return m_path; }
      set { m_path = value; }
    }
    /// <summary>
    /// Gets the individual item names in the path.
    /// </summary>
    public string[] ItemHierarchy
    {
      get
      {
        // A null path yields an empty hierarchy, so ApplyToMenu returns null.
        if (m_path == null)
          return new string[0];
        if (!m_path.Contains("\\"))
          return new string[] { m_path };
        // Empty segments are dropped, so "Edit\\\\Select" gives { "Edit", "Select" }.
        return m_path.Split("\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      }
    }
    /// <summary>
    /// Gets or sets the shortcut keys.
    /// </summary>
    public Keys Shortcut
    {
      get { return m_shortcut; }
      set { m_shortcut = value; }
    }
    /// <summary>
    /// Gets or sets the shortcut display text.
    /// </summary>
    public string ShortcutText
    {
      get { return m_shortcutText; }
      set { m_shortcutText = value; }
    }
    #endregion

    #region Menu
    /// <summary>
    /// Assigns this shortcut to the matching item in the menu, provided the item is in the filter.
    /// </summary>
    public ToolStripMenuItem ApplyToMenu(MenuStrip menu, IEnumerable<ToolStripMenuItem> filter)
    {
      string[] hierarchy = ItemHierarchy;
      if (hierarchy == null) return null;
      // At least a root name and one child name are needed, so a top-level item never receives a
      // shortcut.
      if (hierarchy.Length < 2) return null;

      // Text is compared ordinally and case-sensitively, and the first item with equal text is
      // used.
      ToolStripMenuItem root = FindRootItem(menu, hierarchy[0]);
      if (root == null) return null;

      ToolStripMenuItem item = FindChildItem(root, hierarchy[1]);
      if (item == null) return null;

      // For "Edit\\Select\\All", the root is Edit and item is Select, then i = 2 resolves All; any
      // missing segment stops with null.
      for (int i = 2; i <= hierarchy.Length - 1; i++)
      {
        item = FindChildItem(item, hierarchy[i]);
        if (item == null) return null;
      }

      // A null filter means nothing is applied.
      if (filter != null && filter.Contains(item))
      {
        // Items that open a submenu have any shortcut cleared instead of assigned, and null is
        // returned.
        if (item.DropDownItems.Count > 0)
        {
          item.ShortcutKeys = Keys.None;
          item.ShortcutKeyDisplayString = null;
          return null;
        }
        item.ShortcutKeys = Shortcut;
        item.ShortcutKeyDisplayString = ShortcutText;
        return item;
      }
      return null;
    }
    private ToolStripMenuItem FindRootItem(MenuStrip menu, string name)
    {
      foreach (ToolStripItem item in menu.Items)
      {
        if (!(item is ToolStripMenuItem)) continue;
        if (item.Text.Equals(name, StringComparison.Ordinal))
          return item as ToolStripMenuItem;
      }
      return null;
    }
    private ToolStripMenuItem FindChildItem(ToolStripMenuItem parent, string name)
    {
      if (parent.DropDown == null) return null;
      if (parent.DropDownItems.Count == 0) return null;

      foreach (ToolStripItem item in parent.DropDownItems)
      {
        if (!(item is ToolStripMenuItem)) continue;
        if (item.Text.Equals(name, StringComparison.Ordinal))
          return item as ToolStripMenuItem;
      }
      return null;
    }
    #endregion

    #region I/O
    public bool Write(GH_IWriter writer)
    {
      writer.SetString("Path", ItemPath);
      // Keys.None is not written, and Read then falls back to its default.
      if (Shortcut != Keys.None)
        writer.SetString("Shortcut", Shortcut.ToString());
      if (!string.IsNullOrEmpty(ShortcutText))
        writer.SetString("ShortcutText", ShortcutText);
      return true;
    }
    public bool Read(GH_IReader reader)
    {
      // Resetting first means any entry missing from the archive leaves that field at its default.
      m_path = null;
      m_shortcut = Keys.None;
      m_shortcutText = null;

      reader.TryGetString("Path", ref m_path);

      // Starting from "None" makes an absent Shortcut entry parse to Keys.None.
      string shortcut = Keys.None.ToString();
      reader.TryGetString("Shortcut", ref shortcut);
      try
      {
        // Enum.Parse throws on an unknown name; the exception is swallowed and the shortcut stays
        // Keys.None.
        object parsed = Enum.Parse(typeof(Keys), shortcut);
        if (parsed != null && parsed is Keys)
          m_shortcut = (Keys)parsed;
      }
      catch (Exception)
      {
      }

      reader.TryGetString("ShortcutText", ref m_shortcutText);
      // Read returns true even when entries are missing or unparsable.
      return true;
    }
    #endregion
  }
}
