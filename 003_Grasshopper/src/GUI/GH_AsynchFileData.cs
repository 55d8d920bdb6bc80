/*
 * Keeps a snapshot of a file's existence, size, creation and write times, and optionally a
 * document thumbnail, refreshing it on a background thread. A refresh is started by the callback
 * constructor, by UpdatePropertiesAsynch, or by a one-shot timer. The plain constructor instead
 * refreshes synchronously on the calling thread. Each refresh builds a new immutable-in-practice
 * FileData and swaps it into m_data, so readers copy the reference once and never see a
 * half-updated record. When the snapshot changes, CallbackDelegate is raised through
 * Utility.Invoke. The timer is re-armed only after a refresh finishes, so periodic refreshes never
 * overlap one another.
 */
using System;
using System.Threading;
using System.Drawing;
using System.IO;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  public class GH_AsynchFileData
  {
    #region members

    /// <summary>
    /// Replaced as a whole, never edited in place; null until the first refresh completes.
    /// </summary>
    private FileData m_data;
    /// <summary>
    /// Zero means periodic updating is off, which also makes TriggerTimer do nothing.
    /// </summary>
    private TimeSpan m_period = TimeSpan.Zero;
    private Timer m_timer;

    public readonly string Location;

    /// <summary>
    /// Milliseconds between refreshes for local paths; RemoteUpdatePeriod is used for network or
    /// unknown drives.
    /// </summary>
    public const int LocalUpdatePeriod = 250;
    public const int RemoteUpdatePeriod = 2500;
    #endregion

    #region constructors

    public GH_AsynchFileData(string location, bool includeThumbnail)
    {
      if (string.IsNullOrWhiteSpace(location)) { throw new ArgumentException("location cannot be null or empty"); }

      this.ReadThumbnail = includeThumbnail;
      this.Location = location;
      // Runs synchronously; no callback is set yet, so ThreadSafeCallback does nothing on this
      // first pass.
      UpdateProperties();
    }

    /// <summary>
    /// The callback is assigned before the background refresh starts, so the first change
    /// notification reaches it.
    /// </summary>
    public GH_AsynchFileData(string location, bool includeThumbnail, FileChangedDelegate callback)
    { 
      if (string.IsNullOrWhiteSpace(location)) { throw new ArgumentException("location cannot be null or empty"); }

      this.ReadThumbnail = includeThumbnail;
      this.CallbackDelegate = callback;
      this.Location = location;
      UpdatePropertiesAsynch();
    }
    #endregion

    #region properties
    public bool ReadThumbnail { get; set; }

    public FileChangedDelegate CallbackDelegate { get; set; }

    /// <summary>
    /// The getters below copy m_data to a local first, because a background refresh may swap it
    /// between the null check and the read.
    /// </summary>
    public bool IsFileData => m_data != null;

    /// <summary>
    /// UTC time at which the current snapshot was built, not a file timestamp; MinValue before the
    /// first refresh.
    /// </summary>
    public DateTime FileDataAge
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return DateTime.MinValue; }
        return data.Age;
      }
    }
    /// <summary>
    /// -1 both before the first refresh and when the file is missing, since a fresh FileData starts
    /// with Length -1.
    /// </summary>
    public long FileSize
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return -1; }
        return data.Length;
      }
    }
    public bool FileExists
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return false; }
        return data.Exists;
      }
    }
    public DateTime FileCreated
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return DateTime.MinValue; }
        return data.DateCreated;
      }
    }
    public DateTime FileLastChanged
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return DateTime.MinValue; }
        return data.DateChanged;
      }
    }
    public Bitmap FileThumbnail
    {
      get
      {
        FileData data = m_data;
        if (data == null) { return null; }
        return data.Thumbnail;
      }
    }
    #endregion

    #region methods

    public void UpdatePropertiesAsynch()
    {
      Thread thread = new Thread(UpdateProperties);
      thread.IsBackground = true;
      thread.Name = "Grasshopper Asynch File Properties Thread";
      thread.Priority = ThreadPriority.BelowNormal;
      thread.Start();
    }

    private void SetNotExists()
    {
      // Skips the swap and callback when the snapshot already says "missing", so repeated polls of
      // an absent file raise the callback only once.
      if (m_data != null && m_data.Exists == false) { return; }
      m_data = new FileData();
      Utility.Invoke(new Action(ThreadSafeCallback));
    }

    public void UpdateProperties()
    {
      try
      {
        // A missing snapshot is treated as an empty FileData with MinValue dates, so the first
        // real file always looks changed.
        FileData currentData = m_data;
        if(currentData == null)
          currentData = new FileData();

        if (!File.Exists(Location))
        {
          SetNotExists();
          return;
        }

        FileInfo fi = new FileInfo(Location);
        DateTime created = fi.CreationTimeUtc;
        DateTime changed = fi.LastWriteTimeUtc;
        long length = fi.Length;

        // dates and file size isn't changed, so we don't need to update the properties
        if (currentData.DateCreated == created && currentData.DateChanged == changed &&
          currentData.Length == length)
        {
          return;
        }

        FileData newData = new FileData();
        newData.Exists = true;
        newData.DateCreated = created;
        newData.DateChanged = changed;
        newData.Length = length;

        if (ReadThumbnail)
        {
          newData.Thumbnail = GH_DocumentIO.GetDocumentThumbnail(Location);
        }
        
        // Compares through FileData.CompareTo, which checks existence, length, both dates and only
        // whether a thumbnail is present, not its pixels.
        if (currentData != newData)
        {
          m_data = newData;
          Utility.Invoke(new Action(ThreadSafeCallback));
        }
      }
      catch (Exception)
      {
        // Any I/O or thumbnail failure is reported as a missing file.
        SetNotExists();
      }
      finally
      {
        // Re-arms the one-shot timer only after this refresh has ended, so the next poll is one
        // full period after it.
        TriggerTimer();
      }
    }

    private void ThreadSafeCallback()
    {
      FileChangedDelegate callBack = this.CallbackDelegate;
      if(callBack != null)
        callBack(this);
    }

    private void TriggerTimer()
    {
      Timer tim = m_timer;
      if (tim != null && m_period.Ticks > 0)
      {
        try
        {
          // A due time of -1 ms means infinite, so the timer fires once and does not repeat on its
          // own.
          tim.Change(m_period, new TimeSpan(-10000));
        }
        catch (ObjectDisposedException)
        {
          // Timer may have been disposed.
        }
      }
    }

    /// <summary>
    /// Automatically guesses an appropriate update frequency.
    /// </summary>
    public void StartPeriodicUpdate()
    {
      try
      {
        // A relative path yields an empty root and is polled as local.
        string root = Path.GetPathRoot(Location);
        if (string.IsNullOrWhiteSpace(root))
        {
          StartPeriodicUpdate(LocalUpdatePeriod);
          return;
        }

        // A bare "/" root is a Unix-style path and is treated as local.
        if (root.Equals("/", StringComparison.Ordinal))
        {
          StartPeriodicUpdate(LocalUpdatePeriod);
          return;
        }

        if (root.Contains(":"))
        {
          // Do not remove! The root may lack the trailing '\'
          if (!root.EndsWith("\\"))
            root += "\\";

          foreach (DriveInfo info in DriveInfo.GetDrives())
          {
            if (info.Name.Equals(root, StringComparison.OrdinalIgnoreCase))
            {
              switch (info.DriveType)
              {
                case DriveType.Ram:
                case DriveType.Fixed:
                  StartPeriodicUpdate(LocalUpdatePeriod);
                  return;

                default:
                  StartPeriodicUpdate(RemoteUpdatePeriod);
                  return;
              }
            }
          }

          // A drive letter that matches no known drive is polled at the slower remote rate.
          StartPeriodicUpdate(RemoteUpdatePeriod);
          return;
        }

        // A root starting with two backslashes is a UNC network share. A root matching none of the
        // shapes above starts no timer.
        if (root.StartsWith(@"\\", StringComparison.Ordinal))
        {
          StartPeriodicUpdate(RemoteUpdatePeriod);
          return;
        }
      }
      // Some kind of parsing error on the way, just go for remote update.
      catch (Exception)
      {
        StartPeriodicUpdate(RemoteUpdatePeriod);
      }
    }

    public void StartPeriodicUpdate(int period)
    {
      // Converts milliseconds to 100 ns ticks: 250 ms becomes 2,500,000 ticks.
      StartPeriodicUpdate(new TimeSpan(10000L * period));
    }

    public void StartPeriodicUpdate(TimeSpan period)
    {
      // Zero or negative periods turn updating off instead of arming the timer.
      if (period.Ticks <= 0)
      {
        StopPeriodicUpdate();
        return;
      }

      m_period = period;
      if (m_timer == null)
      {
        // Created disabled, then armed below as a one-shot that fires once after the period.
        m_timer = new Timer(TimerCallBack, null, -1, -1);
      }

      m_timer.Change(period, new TimeSpan(-10000));
    }

    public void StopPeriodicUpdate()
    {
      // Cleared first so that a refresh still running will not try to re-arm the timer.
      m_period = TimeSpan.Zero;
      Timer tim = m_timer;
      if (tim != null)
      {
        tim.Change(-1, -1);
        tim.Dispose();
      }
      m_timer = null;
    }

    private void TimerCallBack(object state)
    {
      Timer tim = m_timer;
      if (tim != null)
      {
        try
        {
          // Disables the timer during the refresh; UpdateProperties re-arms it in its finally
          // block.
          tim.Change(-1, -1);
        }
        catch (Exception)
        {
          // Timer may have been disposed. 
        }
      }
      UpdatePropertiesAsynch();
    }
    #endregion

    #region datastructs

    public delegate void FileChangedDelegate(GH_AsynchFileData sender);

    /// <summary>
    /// A snapshot of file state; Age is not part of the comparison, so two snapshots taken at
    /// different times can still be equal.
    /// </summary>
    private sealed class FileData : IComparable<FileData>
    {
      public readonly DateTime Age;

      public FileData()
      {
        this.Age = DateTime.UtcNow;
        this.Length = -1L;
        this.Exists = false;
        this.Thumbnail = null;
        this.DateCreated = DateTime.MinValue;
        this.DateChanged = DateTime.MinValue;
      }

      public long Length { get; set; }
      public bool Exists { get; set; }
      public Bitmap Thumbnail { get; set; }
      public DateTime DateCreated { get; set; }
      public DateTime DateChanged { get; set; }

      /// <summary>
      /// Null-safe equality built on CompareTo: two nulls are equal, and a null and a non-null are
      /// not.
      /// </summary>
      public static bool operator ==(FileData a, FileData b)
      {
        if (ReferenceEquals(a, null))
        {
          if (ReferenceEquals(b, null)) { return true; }

          return false;
        }
        if (ReferenceEquals(b, null)) { return false; }

        return a.CompareTo(b) == 0;
      }
      public static bool operator !=(FileData a, FileData b)
      {
        return !(a == b);
      }

      /// <summary>
      /// Orders by Exists, then Length, DateCreated and DateChanged; a snapshot without a thumbnail
      /// sorts before one with a thumbnail.
      /// </summary>
      public int CompareTo(FileData other)
      {
        if (other == null) { return 1; }

        int result = 0;

        result = Exists.CompareTo(other.Exists);
        if (result != 0) { return result; }

        result = Length.CompareTo(other.Length);
        if (result != 0) { return result; }

        result = DateCreated.CompareTo(other.DateCreated);
        if (result != 0) { return result; }

        result = DateChanged.CompareTo(other.DateChanged);
        if (result != 0) { return result; }

        if (Thumbnail == null)
        {
          if (other.Thumbnail == null) { }
          else return -1;
        }
        else if (other.Thumbnail == null) { return 1; }

        return 0;
      }
    }
    #endregion
  }
}
