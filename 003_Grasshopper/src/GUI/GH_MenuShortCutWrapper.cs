/*
 * Turns a pressed key combination into one click on the first matching menu item. The public entry
 * maps numeric keypad digits to top-row digits, keeping any modifiers, then walks the top-level
 * items of a ToolStrip and searches each one depth-first through its drop-down items. An item
 * matches when its ShortcutKeys equal the keys exactly, or when its comma-separated
 * ShortcutKeyDisplayString names one of a few recognized keys. Only top-level items are skipped
 * when disabled or hidden.
 */
using System;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Utility class for dynamically generating shortcut commands using a menu structure.
  /// </summary>
  public sealed class GH_MenuShortCutWrapper
  {
    /// <summary>
    /// All members are static, so no instance is ever created.
    /// </summary>
    private GH_MenuShortCutWrapper()
    {
    }

    /// <summary>
    /// Executes a menu item once. 
    /// Menu items should have ShortcutKeyDisplayString values such as "F1", "Ctrl+Q", "Ctrl+Shift+Q"
    /// </summary>
    /// <param name="keyCode">Pressed keys.</param>
    /// <param name="menu">Menu to search.</param>
    /// <returns>True if a menu item was clicked.</returns>
    public static bool GenerateShortcutCommand(Keys keyCode, ToolStrip menu)
    {
      // Lets keypad digits trigger digit shortcuts: Ctrl+NumPad3 becomes Ctrl+D3 and then matches
      // an item whose shortcut is Ctrl+3.
      keyCode = ReplaceKeys(keyCode, Keys.NumPad0, Keys.D0);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad1, Keys.D1);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad2, Keys.D2);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad3, Keys.D3);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad4, Keys.D4);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad5, Keys.D5);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad6, Keys.D6);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad7, Keys.D7);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad8, Keys.D8);
      keyCode = ReplaceKeys(keyCode, Keys.NumPad9, Keys.D9);

      // Items are tried in order and the first match ends the search.
      foreach (ToolStripItem myItem in menu.Items)
      {
        if (myItem.Enabled == false) continue;
        if (myItem.Visible == false) continue;

        if (myItem is ToolStripMenuItem)
          if (GenerateShortcutCommand(keyCode, myItem as ToolStripMenuItem))
            return true;
      }

      return false;
    }
    /// <summary>
    /// Strips Alt, Shift and Control and compares the bare key code with find. On a match it swaps
    /// in replace and restores the modifiers, so Shift+NumPad7 becomes Shift+D7. Otherwise it
    /// returns the input unchanged.
    /// </summary>
    private static Keys ReplaceKeys(Keys keys, Keys find, Keys replace)
    {
      bool bAlt = (keys & Keys.Alt) == Keys.Alt;
      bool bShift = (keys & Keys.Shift) == Keys.Shift;
      bool bControl = (keys & Keys.Control) == Keys.Control;

      Keys k = keys;
      k &= ~Keys.Alt;
      k &= ~Keys.Shift;
      k &= ~Keys.Control;

      if (k == find)
        k = replace;
      else
        return keys;

      if (bAlt)
        k |= Keys.Alt;
      if (bShift)
        k |= Keys.Shift;
      if (bControl)
        k |= Keys.Control;

      return k;
    }
    private static bool GenerateShortcutCommand(Keys keys, ToolStripMenuItem item)
    {
      // The comparison includes modifiers, so Ctrl+Q does not match an item set to Ctrl+Shift+Q.
      if (item.ShortcutKeys == keys)
      {
        item.PerformClick();
        return true;
      }

      string hack = item.ShortcutKeyDisplayString;
      if (string.IsNullOrEmpty(hack) == false)
      {
        // "Del, Esc" yields "Del" and " Esc", which are trimmed and upper-cased before the switch.
        // Each name is compared with a bare key value, so these names only match when no modifier
        // is held.
        string[] hacks = hack.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string scuthack in hacks)
        {
          string h = scuthack.Trim();
          switch(h.ToUpperInvariant())
          {
            case "DEL":
              if (keys == Keys.Delete) { item.PerformClick(); return true; }
              break;
            case "HOME":
              if (keys == Keys.Home) { item.PerformClick(); return true; }
              break;
            case "END":
              if (keys == Keys.End) { item.PerformClick(); return true; }
              break;
            case "PGUP":
            case "PG UP":
            case "PAGE UP":
              // Keys.Prior is the Page Up key.
              if (keys == Keys.Prior) { item.PerformClick(); return true; }
              break;
            case "PGDN":
            case "PG DN":
            case "PAGE DOWN":
              // Keys.Next is the Page Down key.
              if (keys == Keys.Next) { item.PerformClick(); return true; }
              break;
            case "ESC":
            case "ESCAPE":
              if (keys == Keys.Escape) { item.PerformClick(); return true; }
              break;
          }
        }
      }

      // Submenu items are searched recursively without checking Enabled or Visible.
      foreach (ToolStripItem myItem in item.DropDownItems)
      {
        if (myItem is ToolStripMenuItem)
          if (GenerateShortcutCommand(keys, myItem as ToolStripMenuItem))
            return true;
      }

      return false;
    }
  }
}
