/*
 * Keeps a most-recently-used list of script file paths in mrurecords.txt under the plug-in's
 * config directory, one full path per line with the newest first. InitializeMRUFileServer hooks
 * the document rename, open and save events once. Each of those events resolves the document and
 * moves its path to the front through WriteMruFile. GetMRURecords rereads the file on every call,
 * drops blank lines, missing files and case-insensitive duplicates, and returns null instead of an
 * empty list. Errors in file access are reported through the host and otherwise ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#region MRUFileServer
namespace Utility
{
  static class MRUFileServer
  {
    /// <summary>
    /// Set on the first initialization so the event handlers are attached only once.
    /// </summary>
    static bool m_bInitialized = false;

    static string ConfigDirectory()
    {
      return RhinoDLR_Python.IronPythonPlugIn.thePlugIn.ConfigDirectory();
    }

    public static void InitializeMRUFileServer()
    {
      if (m_bInitialized) return;
      m_bInitialized = true;

      ScriptEditor.Model.DocumentEvents.OnDocumentNameChange += UpdateMruEvent;
      ScriptEditor.Model.DocumentEvents.OnOpenDocument += UpdateMruEvent;
      ScriptEditor.Model.DocumentEvents.OnSaveDocument += UpdateMruEvent;
    }

    public static void ClearAllMruRecords()
    {
      var dir = ConfigDirectory();
      var path = System.IO.Path.Combine(dir, "mrurecords.txt");
      // Deleting the file empties the list, because GetMRURecords then returns null.
      if (File.Exists(path)) try { File.Delete(path); }
        catch (Exception ex) { Rhino.Runtime.HostUtils.ExceptionReport(ex); }
    }

    public static int MruRecordCount()
    {
      int rc = 0;
      var records = GetMRURecords();
      // GetMRURecords yields null when there are no records, which is counted here as zero.
      if (null != records)
        rc = records.Count;
      return rc;
    }

    static void MruClickHandler(object sender, EventArgs e)
    {
    }
    
    // called by the ScriptDocument delegates
    static void UpdateMruEvent(Guid script_id)
    {
      var script = ScriptEditor.Model.Documents.DocumentFromId(script_id);
      if (null == script) return;
      var path = script.FullPath;
      // Unsaved documents without a path and files missing on disk are not recorded.
      if (String.IsNullOrEmpty(path)) return;
      if (!File.Exists(path)) return;
      WriteMruFile(path);
    }

    static void WriteMruFile(string latestAddition)
    {
      if (String.IsNullOrEmpty(latestAddition)) return;
      if (!File.Exists(latestAddition)) return;

      var fileinfos = GetMRURecords();
      if (null == fileinfos)
      {
        fileinfos = new List<FileInfo>();
        fileinfos.Add(new FileInfo(latestAddition));
      }
      else
      {
        // An existing entry for the path is removed before the path is inserted at the front, e.g.
        // a list a, b, c becomes b, a, c after b is opened.
        for (int i = 0; i < fileinfos.Count; i++)
        {
          if (fileinfos[i].FullName.Equals(latestAddition, StringComparison.InvariantCultureIgnoreCase))
          {
            fileinfos.RemoveAt(i);
            break;
          }
        }
        fileinfos.Insert(0, new FileInfo(latestAddition));
      }
 
      try
      {
        var config_directory = ConfigDirectory();
        // The config directory is created on the first write.
        if (!Directory.Exists(config_directory))
          Directory.CreateDirectory(config_directory);
        var path = System.IO.Path.Combine(config_directory, "mrurecords.txt");
        var lines = new string[fileinfos.Count];
        for (int i = 0; i < fileinfos.Count; i++)
          lines[i] = fileinfos[i].FullName;
        File.WriteAllLines(path, lines);
      }
      catch (Exception ex)
      {
        Rhino.Runtime.HostUtils.ExceptionReport(ex);
      }
    }

    public static List<FileInfo> GetMRURecords()
    {
      var dir = ConfigDirectory();
      var path = System.IO.Path.Combine(dir, "mrurecords.txt");
      List<FileInfo> rc = null;
      if (File.Exists(path))
      {
        try
        {
          var lines = File.ReadAllLines(path);
          if (null != lines && lines.Length > 0)
          {
            rc = new List<FileInfo>();
            for (int i = 0; i < lines.Length; i++)
            {
              if (String.IsNullOrEmpty(lines[i])) continue;
              var fileinfo = new FileInfo(lines[i]);
              if (!fileinfo.Exists) continue;
              bool dupe = false;
              for (int j = 0; j < rc.Count; j++)
              {
                if (fileinfo.FullName.Equals(rc[j].FullName, StringComparison.InvariantCultureIgnoreCase))
                {
                  dupe = true;
                  break;
                }
              }
              if (!dupe)
                rc.Add(fileinfo);
            }
          }
        }
        catch (Exception ex)
        {
          Rhino.Runtime.HostUtils.ExceptionReport(ex);
        }
      }
      // An empty list is turned into null, so callers only need to test for null.
      if (null == rc || rc.Count < 1) return null;
      return rc;
    }
  }
}
#endregion
