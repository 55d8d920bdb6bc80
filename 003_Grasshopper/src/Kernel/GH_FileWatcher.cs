/*
 * Watches one file or one folder through a FileSystemWatcher and reports changes to a single
 * caller-supplied delegate. That delegate takes either just the path, or the watcher, the path and
 * the change type. The static factories build and configure the watcher, subscribe WatcherEvent to
 * the requested event kinds, and leave event raising on. WatcherEvent and BufferTimerCallback
 * share the pending event and a one-shot timer under a lock, so a burst of events on one path
 * within the Buffer window collapses into one call. Each call goes through InvokeMethod, which
 * marshals it to a UI thread or runs it directly and swallows any exception.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Threading;

namespace Grasshopper.Kernel
{
  public class GH_FileWatcher : IDisposable
  {
    #region fields

    private bool m_is_disposed;
    private string m_path;

    private bool m_active = true;
    private FileSystemWatcher m_watcher;
    /// <summary>
    /// Default debounce window of 250 ms; TicksPerMillisecond is 10,000, so this is 2,500,000
    /// ticks.
    /// </summary>
    private TimeSpan m_buffer = new TimeSpan(TimeSpan.TicksPerMillisecond * 250L);

    /// <summary>
    /// Each public factory fills exactly one of these two; every dispatch checks m_delegate0 first.
    /// </summary>
    private GH_FileWatcher.FileChangedSimple m_delegate0;
    private GH_FileWatcher.FileChanged m_delegate1;

    private Control m_ui_thread_ctrl;
    private Form m_ui_thread_form;
    private bool m_default_invoke = true;

    /// <summary>
    /// The event waiting for its buffer window to close, or null when nothing is pending; read and
    /// written only under m_lock, together with m_lastEventTimer.
    /// </summary>
    private FileSystemEventArgs m_lastEventArgs;
    private System.Threading.Timer m_lastEventTimer;
    private readonly object m_lock = new object();
    #endregion

    #region construction
    /// <summary>
    /// Instances come only from the static factories, which set the path, delegates and watcher.
    /// </summary>
    private GH_FileWatcher()
    {
    }

    public static GH_FileWatcher CreateFileWatcher(string filePath, GH_FileWatcherEvents events, FileChangedSimple @delegate)
    {
      if (@delegate == null) throw new ArgumentNullException("delegate");
      return CreateFileWatcher(filePath, events, @delegate, null);
    }
    public static GH_FileWatcher CreateFileWatcher(string filePath, GH_FileWatcherEvents events, FileChanged @delegate)
    {
      if (@delegate == null) throw new ArgumentNullException("delegate");
      return CreateFileWatcher(filePath, events, null, @delegate);
    }
    private static GH_FileWatcher CreateFileWatcher(string filePath, GH_FileWatcherEvents events, FileChangedSimple delegate0, FileChanged delegate1)
    {
      if (filePath == null) throw new ArgumentNullException("filePath");
      // An empty path is rejected with the same exception type as a null one.
      if (filePath.Length == 0) throw new ArgumentNullException("filePath");

      GH_FileWatcher fs = new GH_FileWatcher();
      fs.m_path = filePath;

      // The watcher targets the file's folder with the file name as its filter, so only that name
      // raises events; C:\data\a.gh gives folder C:\data\ and filter a.gh.
      string name = System.IO.Path.GetFileName(filePath);
      string path = System.IO.Path.GetDirectoryName(filePath);
      if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
        path += System.IO.Path.DirectorySeparatorChar;

      fs.m_delegate0 = delegate0;
      fs.m_delegate1 = delegate1;
      fs.m_active = true;
      fs.m_watcher = new FileSystemWatcher(path, name);
      fs.m_watcher.EnableRaisingEvents = true;
      fs.m_watcher.IncludeSubdirectories = false;
      fs.m_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.CreationTime | NotifyFilters.Security;

      // Each flag present in events attaches the same WatcherEvent handler; RenamedEventArgs
      // derives from FileSystemEventArgs, so one handler serves all four kinds.
      if ((events & GH_FileWatcherEvents.Changed) == GH_FileWatcherEvents.Changed)
        fs.m_watcher.Changed += new FileSystemEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Created) == GH_FileWatcherEvents.Created)
        fs.m_watcher.Created += new FileSystemEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Renamed) == GH_FileWatcherEvents.Renamed)
        fs.m_watcher.Renamed += new RenamedEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Deleted) == GH_FileWatcherEvents.Deleted)
        fs.m_watcher.Deleted += new FileSystemEventHandler(fs.WatcherEvent);

      return fs;
    }

    public static GH_FileWatcher CreateDirectoryWatcher(string folderPath, string filter, GH_FileWatcherEvents events, FileChangedSimple @delegate)
    {
      if (@delegate == null) throw new ArgumentNullException("delegate");
      return CreateDirectoryWatcher(folderPath, filter, events, @delegate, null);
    }
    public static GH_FileWatcher CreateDirectoryWatcher(string folderPath, string filter, GH_FileWatcherEvents events, FileChanged @delegate)
    {
      if (@delegate == null) throw new ArgumentNullException("delegate");
      return CreateDirectoryWatcher(folderPath, filter, events, null, @delegate);
    }
    private static GH_FileWatcher CreateDirectoryWatcher(string folderPath, string filter, GH_FileWatcherEvents events, FileChangedSimple delegate0, FileChanged delegate1)
    {
      if (folderPath == null) throw new ArgumentNullException("folderPath");
      if (folderPath.Length == 0) throw new ArgumentNullException("folderPath");
      // A null or empty filter becomes * so every file directly inside the folder is watched.
      if (string.IsNullOrEmpty(filter)) filter = "*";

      GH_FileWatcher fs = new GH_FileWatcher();
      fs.m_path = folderPath;
      fs.m_delegate0 = delegate0;
      fs.m_delegate1 = delegate1;
      fs.m_active = true;
      fs.m_watcher = new FileSystemWatcher(folderPath, filter);
      fs.m_watcher.EnableRaisingEvents = true;
      fs.m_watcher.IncludeSubdirectories = false;
      // Narrower than the single-file watcher: attribute and security changes are not reported
      // here.
      fs.m_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

      if ((events & GH_FileWatcherEvents.Changed) == GH_FileWatcherEvents.Changed)
        fs.m_watcher.Changed += new FileSystemEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Created) == GH_FileWatcherEvents.Created)
        fs.m_watcher.Created += new FileSystemEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Renamed) == GH_FileWatcherEvents.Renamed)
        fs.m_watcher.Renamed += new RenamedEventHandler(fs.WatcherEvent);
      if ((events & GH_FileWatcherEvents.Deleted) == GH_FileWatcherEvents.Deleted)
        fs.m_watcher.Deleted += new FileSystemEventHandler(fs.WatcherEvent);

      return fs;
    }
    #endregion

    #region properties
    public bool Active
    {
      get { return m_active; }
      set
      {
        // Setting the current value does nothing; otherwise the watcher's event raising follows
        // the flag.
        if (m_active == value) return;
        m_active = value;
        m_watcher.EnableRaisingEvents = value;
      }
    }
    public string Path
    {
      get { return m_path; }
    }
    public TimeSpan Buffer
    {
      get { return m_buffer; }
      set
      {
        // Negative windows are clamped to zero, which WatcherEvent treats as unbuffered.
        if (value.Ticks < 0L) m_buffer = TimeSpan.Zero;
        else m_buffer = value;
      }
    }
    public bool InvokeOnDefaultThread
    {
      get { return m_default_invoke; }
      set { m_default_invoke = value; }
    }
    /// <summary>
    /// Both targets are cleared before storing the new one, so only the latest call's target is
    /// used, and default dispatch is turned off; setting InvokeOnDefaultThread back to true
    /// restores default dispatch without clearing the target.
    /// </summary>
    public void SetCustomUIThread(Control target)
    {
      m_ui_thread_ctrl = null;
      m_ui_thread_form = null;
      m_default_invoke = false;
      m_ui_thread_ctrl = target;
    }
    public void SetCustomUIThread(Form target)
    {
      m_ui_thread_ctrl = null;
      m_ui_thread_form = null;
      m_default_invoke = false;
      m_ui_thread_form = target;
    }
    #endregion

    #region event handlers
    /// <summary>
    /// Runs on a FileSystemWatcher thread and cancels any running timer first. With a 250 ms
    /// buffer, a.txt changing at 0 and 100 ms keeps one pending event, replaced by the later one,
    /// with the timer restarted, giving one call near 350 ms with the later change type. If b.txt
    /// changes at 200 ms instead, a.txt is reported at once and b.txt becomes the pending event.
    /// </summary>
    private void WatcherEvent(object sender, FileSystemEventArgs e)
    {
      lock (m_lock)
      {
      DestroyBufferTimer();
      if (!m_active) return;

      // Paths that differ only in letter case are treated as the same file in the check below.
      if (m_lastEventArgs != null)
      {
        // If we get a secondary event for the same file, simply store the event argument.
        // The timer will take care of catching the condition that we are done with all event processing.
        if (m_lastEventArgs.FullPath.Equals(e.FullPath, StringComparison.OrdinalIgnoreCase))
        {
          // Replace the stored event
          m_lastEventArgs = e;
          CreateBufferTimer();
          return;
        }

        // Otherwise, we need to fire a delegate for the file that was previously stored.
        if (m_delegate0 != null) InvokeMethod(m_delegate0, new object[] { m_lastEventArgs.FullPath });
        else if (m_delegate1 != null) InvokeMethod(m_delegate1, new object[] { this, m_lastEventArgs.FullPath, m_lastEventArgs.ChangeType });
        // Cleared so the current event is handled on its own below.
        m_lastEventArgs = null;
      }

      if (this.Buffer.Ticks == 0L)
      {
        // If we don't buffer events, simply fire any available delegate with no other ado.
        if (m_delegate0 != null) InvokeMethod(m_delegate0, new object[] { e.FullPath });
        else if (m_delegate1 != null) InvokeMethod(m_delegate1, new object[] { this, e.FullPath, e.ChangeType });
        m_lastEventArgs = null;
      }
      else
      {
        // Store event arguments and create buffer timer that will catch duplicate events within the buffer window.
        m_lastEventArgs = e;
        CreateBufferTimer();
      }
      }
    }

    private void DestroyBufferTimer()
    {
      if (m_lastEventTimer == null) return;
      try
      {
        // The timer is stopped before it is disposed so it cannot fire again; an exception from
        // either step is swallowed and the field is cleared regardless.
        m_lastEventTimer.Change(Timeout.Infinite, Timeout.Infinite);
        m_lastEventTimer.Dispose();
      }
      catch (Exception) { }
      m_lastEventTimer = null;
    }
    private void CreateBufferTimer()
    {
      DestroyBufferTimer();
      // The single-argument Timer constructor passes the timer itself as the callback state, which
      // BufferTimerCallback compares with this field.
      m_lastEventTimer = new System.Threading.Timer(BufferTimerCallback);
      // The due time is the buffer; the period of -10,000 ticks is -1 ms, the infinite period, so
      // the timer fires once.
      m_lastEventTimer.Change(this.Buffer, new TimeSpan(-10000L));
    }
    /// <summary>
    /// Runs on a thread-pool thread once the window passes with no further event for the pending
    /// path. A callback from a timer that was replaced while it waited for the lock finds a
    /// different field and leaves the newer pending event alone.
    /// </summary>
    private void BufferTimerCallback(object state)
    {
      lock (m_lock)
      {
        // The state is the timer that fired; a timer that was already replaced does nothing.
        if (!ReferenceEquals(state, m_lastEventTimer)) return;

        DestroyBufferTimer();

        // This method runs when the buffer window is exceeded and it thus assumed that no new
        // file events will trigger any further processing.
        if (m_lastEventArgs == null) return;
        if (m_delegate0 != null) InvokeMethod(m_delegate0, new object[] { m_lastEventArgs.FullPath });
        else if (m_delegate1 != null) InvokeMethod(m_delegate1, new object[] { this, m_lastEventArgs.FullPath, m_lastEventArgs.ChangeType });
        m_lastEventArgs = null;
      }
    }
    #endregion

    #region safe invokation and dispatch
    /// <summary>
    /// Every caller holds m_lock while calling this. With default dispatch the call is marshalled
    /// synchronously through Instances.DocumentEditor.Invoke, and it is skipped when that editor is
    /// null or disposed. Otherwise a custom Control or Form is used, and with neither the delegate
    /// runs on the calling thread through DynamicInvoke. Exceptions from any path, including those
    /// thrown by the delegate, are discarded.
    /// </summary>
    private void InvokeMethod(Delegate method, params object[] arguments)
    {
      try
      {
        if (m_default_invoke)
        {
          if (Instances.DocumentEditor == null) return;
          if (Instances.DocumentEditor.IsDisposed) return;
          Instances.DocumentEditor.Invoke(method, arguments);
        }
        else
        {
          if (m_ui_thread_ctrl != null) m_ui_thread_ctrl.Invoke(method, arguments);
          else if (m_ui_thread_form != null) m_ui_thread_form.Invoke(method, arguments);
          else method.DynamicInvoke(arguments);
        }
      }
      catch (Exception) {/* Ignore */}
    }
    #endregion

    #region IDisposable
    public bool IsDisposed
    {
      get { return m_is_disposed; }
    }
    /// <summary>
    /// Unhooks the Changed handler, stops the watcher and drops both delegates, so later dispatch
    /// finds nothing to call; the disposed flag is set even when disposing is false.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!m_is_disposed && disposing)
      {
        // Free all managed resources.
        m_watcher.Changed -= new FileSystemEventHandler(WatcherEvent);
        m_watcher.EnableRaisingEvents = false;
        m_watcher = null;
        m_active = false;
        m_delegate0 = null;
        m_delegate1 = null;
      }
      m_is_disposed = true;
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region nested types
    /// <summary>
    /// Full callback: receives this watcher, the event's full path and its change type.
    /// </summary>
    public delegate void FileChanged(GH_FileWatcher sender, string filename, WatcherChangeTypes change);
    /// <summary>
    /// Path-only callback, used in preference to FileChanged when both are present.
    /// </summary>
    public delegate void FileChangedSimple(string filename);
    #endregion
  }
}
