using System;
using System.Collections.Generic;
using System.IO;

using Grasshopper.Kernel;

namespace Grasshopper.GUI.MRU
{
  /// <summary>
  /// Represents a MRU server that interfaces with the MRU record list
  /// in the local Grasshopper User Settings file
  /// </summary>
  public class GH_MRU_Server
  {
    #region events
    public delegate void MRURecordCountChangedEventHandler(GH_MRU_Server server, int count);
    /// <summary>
    /// Occurs when the number of stored MRU records has changed.
    /// </summary>
    public static event MRURecordCountChangedEventHandler MRURecordCountChanged;

    public delegate void VisibleRecordCountChangedEventHandler(int newCount);
    /// <summary>
    /// Occurs when the number of visible MRU records has changed.
    /// </summary>
    public static event VisibleRecordCountChangedEventHandler VisibleRecordCountChanged;
    #endregion

    #region fields
    private List<GH_MRU_Entry> m_data = new List<GH_MRU_Entry>();

    /// <summary>
    /// The visible count is read once from settings, when the type is first used, and is shared by
    /// all servers.
    /// </summary>
    private static int m_visibleRecords = Instances.Settings.GetValue("MRU_VisibleRecords", 100);
    #endregion

    #region constructors
    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    public GH_MRU_Server()
    {

    }
    #endregion

    #region list handling
    /// <summary>
    /// Writes the internal MRU list to the Grasshopper User Settings file.
    /// </summary>
    public void WriteList()
    {
      Instances.EnforceInvariantCulture();

      GH_SettingsServer srv = new GH_SettingsServer("grasshopper_mru");
      // The store is wiped first, so no keys from an earlier, longer list are left behind.
      srv.Clear();

      // Count stores the full list length even when fewer than that are written. On reading,
      // entries with a missing path are skipped.
      srv.SetValue("Count", m_data.Count);
      
      // we limit the absolute number of MRU records to the last 1,000.
      int start = Math.Max(0, m_data.Count - 1000);
      for (int i = start; i <= m_data.Count - 1; i++)
      {
        srv.SetValue(string.Format("{0}:Date", i), m_data[i].FileDate);
        srv.SetValue(string.Format("{0}:Path", i), m_data[i].FilePath);
      }

      // Write to disk.
      srv.WritePersistentSettings();
    }
    /// <summary>
    /// Reads the Grasshopper User Settings file and fills the internal MRU list.
    /// </summary>
    public void ReadList()
    {
      GH_SettingsServer srv = new GH_SettingsServer("grasshopper_mru");
      m_data.Clear();
      if (srv.Count == 0) { return; }

      // Keys are "{index}:Date" and "{index}:Path", matching WriteList.
      int count = srv.GetValue("Count", 0);
      if (count <= 0) { return; }

      for (int i = 0; i <= count - 1; i++)
      {
        DateTime date = srv.GetValue(string.Format("{0}:Date", i), DateTime.Now);
        string path = srv.GetValue(string.Format("{0}:Path", i), string.Empty);

        if (!string.IsNullOrEmpty(path))
        {
          // we no longer test File existence in the ReadIn loop as
          // it caused the file system to be PINGed every time Rhino.exe starts.
          m_data.Add(new GH_MRU_Entry(date, path));
        }
      }
      // The list is kept in ascending date order, so the newest entry is last.
      m_data.Sort();
    }
    /// <summary>
    /// Erases all internal records of MRU history.
    /// This functions does not write the list to disk.
    /// </summary>
    public void Clear()
    {
      if (m_data.Count == 0) { return; }
      m_data.Clear();
      if (MRURecordCountChanged != null)
        MRURecordCountChanged(this, 0);
    }
    /// <summary>
    /// Removes all MRU records from the internal list if the
    /// record's file path does not exist anymore.
    /// This function does not write the list to disk.
    /// </summary>
    public void ClearMissingRecords()
    {
      int original_count = m_data.Count;
      // Iterating backwards keeps the indices valid while entries are removed.
      for (int i = m_data.Count - 1; i >= 0; i--)
      {
        try
        {
          if (!System.IO.File.Exists(m_data[i].FilePath))
          {
            m_data.RemoveAt(i);
          }
        }
        catch (Exception)
        {
          // Some MRU records can be invalid,
          // and attempts to validate the file existence
          // are likely to generate exceptions.
          // In this case we must ignore errors and carry on.
        }
      }

      if (original_count != m_data.Count)
      {
        // Skip sending the event if we didn't actually change the record count.
        // Saves the user interface a few GC hits.
        if (MRURecordCountChanged != null)
          MRURecordCountChanged(this, m_data.Count);
      }
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets a List of all known MRU records that are visible.
    /// This list will automatically be sorted in ascending order
    /// according to the access date.
    /// </summary>
    public List<GH_MRU_Entry> Records
    {
      get
      {
        List<GH_MRU_Entry> rc = new List<GH_MRU_Entry>();
        // Takes the newest VisibleRecords entries, in ascending date order.
        int start = Math.Max(0, m_data.Count - VisibleRecords);

        for (int i = start; i <= m_data.Count - 1; i++)
          rc.Add(m_data[i]);

        return rc;
      }
    }
    /// <summary>
    /// Gets the number of known MRU records on file.
    /// </summary>
    public int RecordCount
    {
      get { return m_data.Count; }
    }
    #endregion

    #region events
    /// <summary>
    /// Appends a new MRU record to the end of the MRU list.
    /// This doesn't write the list to file.
    /// </summary>
    /// <param name="new_date"></param>
    /// <param name="new_path"></param>
    public void AppendRecentFileRecord(System.DateTime new_date, string new_path)
    {
      try
      {
        int original_count = m_data.Count;

        // Any earlier entry for the same path (compared without regard to case) is removed, so
        // each file appears only once.
        for (int i = m_data.Count - 1; i >= 0; i--)
        {
          if (m_data[i].FilePath.Equals(new_path, StringComparison.OrdinalIgnoreCase))
          {
            m_data.RemoveAt(i);
          }
        }

        m_data.Add(new GH_MRU_Entry(new_date, new_path));
        m_data.Sort();

        // Only the newest 1000 entries are kept, which matches the limit applied when writing.
        if (m_data.Count > 1000)
        {
          m_data.RemoveRange(0, m_data.Count - 1000);
        }

        // Replacing an existing path leaves the count unchanged, so no event is raised in that
        // case.
        if (original_count != m_data.Count)
        {
          // Skip sending the event if we didn't actually change the record count.
          // Saves the user interface a few GC hits.
          if (MRURecordCountChanged != null)
            MRURecordCountChanged(this, m_data.Count);
        }
      }
      catch (Exception)
      {
        // We can fail here because of wierd character sets.
        // We don't want to fail because of that. 
      }
    }
    #endregion

    #region static properties

    /// <summary>
    /// Gets or sets the maximum number of user interface visible
    /// MRU records.
    /// </summary>
    public static int VisibleRecords
    {
      get
      {
        return m_visibleRecords;
      }
      set
      {
        // Clamped to the range 0..1000. The value is saved and the event raised only when it
        // actually changes.
        value = Math.Max(value, 0);
        value = Math.Min(value, 1000);

        if (m_visibleRecords == value)
          return;

        m_visibleRecords = value;
        Instances.Settings.SetValue("MRU_VisibleRecords", value);

        if (VisibleRecordCountChanged != null)
          VisibleRecordCountChanged(value);
      }
    }
    #endregion
  }
}
