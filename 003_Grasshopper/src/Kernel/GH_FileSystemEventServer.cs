/*
 * Notifies registered callbacks when watched files change, batching bursts of file-system events
 * and delivering them on a captured synchronization context. Each AddWatcher call creates a
 * FileSystemWatcher for one file. Every change, create, delete or rename event adds the uppercased
 * full path to a shared queue and restarts a short one-shot timer. When the timer fires, work is
 * posted to the context, where the queue is drained. Each registration whose path matches one of
 * the drained paths, ignoring case, is then called.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
namespace Grasshopper.Kernel
{
  /// <summary>
  /// This object serves as the communication hub for all
  /// components that need to be aware of file modification events.
  /// </summary>
  public sealed class GH_FileSystemEventServer
  {
    #region Queue
    public delegate void FileEvent(string path);
    private class WatcherData
    {
      public string m_path;
      public object m_owner;
      public FileSystemWatcher m_watcher;
      public FileEvent m_callback;
    }
    /// <summary>
    /// Holds one entry per successful AddWatcher call, so the same path can appear several times
    /// under different or equal owners.
    /// </summary>
    static List<WatcherData> m_watchers = new List<WatcherData>();
    /// <summary>
    /// Pending paths, without duplicates. It is filled on watcher threads and drained on the
    /// context, so both sides lock it.
    /// </summary>
    static List<string> m_queue = new List<string>();

    private GH_FileSystemEventServer() { }
    /// <summary>
    /// Distinct registered paths, compared case-sensitively, returned as a fresh list.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<string> AllPaths
    {
      get
      {
        var list = new List<string>();
        foreach (var wd in m_watchers)
          if (!list.Contains(wd.m_path))
            list.Add(wd.m_path);

        return list;
      }
    }
    #endregion

    #region Global Access
    static System.Timers.Timer m_timer;
    static SynchronizationContext m_context;

    /// <summary>
    /// Nulling the timer and context lets the next AddWatcher create them again.
    /// </summary>
    internal static void Destroy()
    {
      if (m_timer != null)
      {
        m_timer.Stop();
        m_timer.Dispose();
        m_timer = null;
      }

      if (m_context != null)
      {
        m_context = null;
      }

      m_queue.Clear();
      foreach (var wd in m_watchers)
        wd.m_watcher.Dispose();
      m_watchers.Clear();
    }
    public static void AddWatcher(object owner, string path, FileEvent callback)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      if (path == null)
        throw new ArgumentNullException("path");
      if (callback == null)
        throw new ArgumentNullException("callback");

      // If no context is current here, a later call tries again. Until then, TimerElapsed posts
      // nothing and queued paths wait.
      if (m_context == null)
      {
        m_context = SynchronizationContext.Current;
      }

      if (m_timer == null)
      {
        // AutoReset is false, so each Start yields a single firing 5 ms later.
        m_timer = new System.Timers.Timer(5);
        m_timer.AutoReset = false;
        m_timer.Elapsed += TimerElapsed;
      }

      // Any exception, such as from a path whose directory part is empty, is swallowed and nothing
      // is registered.
      try
      {
        var dir = Path.GetDirectoryName(path);
        var file = Path.GetFileName(path);
        var fsw = new FileSystemWatcher(dir, file);
        fsw.EnableRaisingEvents = true;
        fsw.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite;
        fsw.Changed += FileChanged;
        fsw.Deleted += FileDeleted;
        fsw.Created += FileCreated;
        fsw.Renamed += FileRenamed;

        var fs = new WatcherData();
        fs.m_path = path;
        fs.m_owner = owner;
        fs.m_watcher = fsw;
        fs.m_callback = callback;
        m_watchers.Add(fs);
      }
      catch (Exception)
      { }
    }
    public static void RemoveWatcher(object owner)
    {
      // Iterating backwards keeps RemoveAt from skipping the element after a removed one.
      for (var i = m_watchers.Count - 1; i >= 0; i--)
      {
        if (object.ReferenceEquals(m_watchers[i].m_owner, owner))
        {
          m_watchers[i].m_watcher.Dispose();
          m_watchers.RemoveAt(i);
        }
      }
    }
    public static void RemoveWatcher(object owner, string path)
    {
      for (var i = m_watchers.Count - 1; i >= 0; i--)
      {
        if (object.ReferenceEquals(m_watchers[i].m_owner, owner) && m_watchers[i].m_path.Equals(path, StringComparison.OrdinalIgnoreCase))
        {
          m_watchers[i].m_watcher.Dispose();
          m_watchers.RemoveAt(i);
        }
      }
    }
    #endregion

    #region Timer Management
    private static void FileChanged(object sender, System.IO.FileSystemEventArgs e)
    {
      StartEventDelay(e.FullPath);
    }
    private static void FileDeleted(object sender, System.IO.FileSystemEventArgs e)
    {
      StartEventDelay(e.FullPath);
    }
    private static void FileCreated(object sender, System.IO.FileSystemEventArgs e)
    {
      StartEventDelay(e.FullPath);
    }
    private static void FileRenamed(object sender, System.IO.RenamedEventArgs e)
    {
      StartEventDelay(e.FullPath);
    }

    private static void StartEventDelay(string fullpath)
    {
      // Stopping before Start restarts the countdown. Events at 0, 3 and 6 ms produce one firing
      // near 11 ms.
      m_timer.Stop();

      // Uppercasing collapses reports that differ only in case into one queue entry.
      fullpath = fullpath.ToUpperInvariant();
      lock (m_queue)
      {
        if (!m_queue.Contains(fullpath))
          m_queue.Add(fullpath);
      }

      m_timer.Start();
    }
    private static void TimerElapsed(object sender, System.EventArgs e)
    {
      // Elapsed runs on a pool thread, and posting moves the callbacks onto the context's thread.
      m_timer.Stop();
      if (m_context != null)
      {
        m_context.Post(TimerElapsed_ThreadSafe, null);
      }
    }
    private static void TimerElapsed_ThreadSafe(object state)
    {
      List<string> queue_file_list;
      lock (m_queue)
      {
        // Copying and clearing under the lock means events arriving during the callbacks queue for
        // the next round.
        queue_file_list = new List<string>(m_queue);
        m_queue.Clear();
      }

      // The snapshot lets callbacks add or remove watchers without breaking this enumeration.
      var watcher_list = new List<WatcherData>(m_watchers);
      foreach (var path in queue_file_list)
      {
        foreach (var watcher in watcher_list)
        {
          if (watcher.m_path.Equals(path, StringComparison.OrdinalIgnoreCase))
          {
            // The callback receives the path as registered, not the uppercased one.
            watcher.m_callback(watcher.m_path);
          }
        }
      }
    }
    #endregion

  }
}
