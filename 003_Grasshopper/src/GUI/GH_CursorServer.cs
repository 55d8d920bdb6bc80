/*
 * Loads cursor files from a folder tree into a dictionary of Cursor objects keyed by name, and
 * hands them out to WinForms controls. The internal constructor scans the "Cursors" subfolder of
 * the plugin folder, and the public ReferenceCursors can add more folders later. Keys are file
 * names without extension, upper-cased with the invariant culture, so lookups ignore case. A later
 * file with the same name disposes and replaces the earlier cursor. A name that isn't registered
 * falls back to Cursors.Default.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Rhino;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides an API layer for easy storage and retrieval of Cursors.
  /// </summary>
  public sealed class GH_CursorServer
  {
    /// <summary>
    /// Native loader that turns a cursor file path into a cursor handle, which is then wrapped in a
    /// Cursor on Windows.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr LoadCursorFromFile(string lpFileName);

    #region Private Members
    /// <summary>
    /// The server owns every Cursor in here and disposes one whenever its entry is removed or
    /// replaced.
    /// </summary>
    private SortedDictionary<string, Cursor> m_cursors = new SortedDictionary<string, Cursor>();
    #endregion

    internal GH_CursorServer()
    {
      ReferenceCursors();
    }

    private int ReferenceCursors()
    {
      string cursor_dir = Folders.PluginFolder + "Cursors" + Path.DirectorySeparatorChar;
      // A missing folder is not an error; it simply registers zero cursors.
      if (!Directory.Exists(cursor_dir)) return (0);
      return (ReferenceCursors(cursor_dir));
    }
    public int ReferenceCursors(string folder)
    {
      try
      {
        // Subfolders are searched too, so all files share one flat namespace: A/hand.cur and
        // B/Hand.cur both map to key HAND, and the one enumerated later wins.
        string[] files = Directory.GetFiles(folder, "*.cur", SearchOption.AllDirectories);
        if (files == null) return (0);
        if (files.Length == 0) return (0);

        int count = 0;
        foreach (string file in files)
        {
          // Each file gets its own try, so one unreadable cursor is reported and skipped while the
          // rest still load; count includes only successes.
          try
          {
            string cursor_name = Path.GetFileNameWithoutExtension(file);

            Cursor c;
            if (HostUtils.RunningOnWindows)
              c = new Cursor(LoadCursorFromFile(file));
            else
              c = new Cursor(file);

            // Removing first stops Add from throwing on a duplicate key and disposes the cursor
            // being replaced.
            DereferenceCursor(cursor_name); // Zap any previous referencings, dispose if required
            m_cursors.Add(cursor_name.ToUpperInvariant(), c);

            count++;
          }
          catch (Exception ex)
          {
            HostUtils.ExceptionReport(ex);
          }
        }
        return (count);
      }
      catch (Exception ex)
      {
        // This outer catch covers failure of the directory enumeration itself, such as denied
        // access; it reports the error and registers nothing.
        Tracing.Assert(new Guid("{C5D16794-135F-46fb-B5E4-D49641D79553}"),
          "Access to the Grasshopper cursor directory was denied by windows. Looks like you're stuck with the default windows pointer. Sorry.", ex);
        return (0);
      }
    }
    internal void DereferenceAllCursors()
    {
      // Each cursor is disposed before the dictionary is cleared.
      foreach (KeyValuePair<string, Cursor> kv in m_cursors)
        kv.Value.Dispose();
      m_cursors.Clear();
    }
    private bool DereferenceCursor(string name)
    {
      name = name.ToUpperInvariant();

      if (!m_cursors.ContainsKey(name)) return (false);
      m_cursors[name].Dispose();
      m_cursors.Remove(name);

      return (true);
    }

    public int Count
    {
      get { return (m_cursors.Count); }
    }
    public bool IsCursor(string name)
    {
      return (m_cursors.ContainsKey(name.ToUpperInvariant()));
    }

    public Cursor Cursor(string name)
    {
      name = name.ToUpperInvariant();

      // Unknown names yield the default cursor, so callers always receive a usable Cursor;
      // IsCursor tells the two cases apart.
      if (!m_cursors.ContainsKey(name)) return (Cursors.Default);
      return (m_cursors[name]);
    }

    public bool AttachCursor(Control control, string name)
    {
      // Returns true even when the name was unknown and the default cursor was applied.
      if (control == null) return (false);
      control.Cursor = Cursor(name);
      return (true);
    }
    public bool ResetCursor(Control control)
    {
      if (control == null) return (false);
      control.Cursor = Cursors.Default;
      return (true);
    }
  }
}
