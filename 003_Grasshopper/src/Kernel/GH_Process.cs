using System.Diagnostics;
using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Wraps the System.Diagnostics.Process object in a GH friendly context.
  /// </summary>
  public sealed class GH_Process
  {
    /// <summary>
    /// The process object is captured once for the lifetime of the type. System.Diagnostics.Process
    /// caches its property values until Refresh is called, so memory readings call Refresh first.
    /// </summary>
    static Process _proc = Process.GetCurrentProcess();

    /// <summary>
    /// The private constructor leaves only static access, so no instances can be created.
    /// </summary>
    GH_Process() { }

    /// <summary>
    /// Gets the handle for the current process.
    /// </summary>
    public static IntPtr Handle
    {
      get { return _proc.Handle; }
    }
    /// <summary>
    /// Gets the name of the current process main module.
    /// </summary>
    public static string Name
    {
      // MainModule is read on every call and may throw if module information cannot be accessed.
      get { return _proc.MainModule.ModuleName; }
    }
    /// <summary>
    /// Gets a value signifying whether the current process has terminated or not.
    /// </summary>
    public static bool HasExited
    {
      get { return _proc.HasExited; }
    }

    /// <summary>
    /// Gets the private memory consumption of the current process.
    /// </summary>
    public static long PrivateBytes
    {
      get { _proc.Refresh(); return _proc.PrivateMemorySize64; }
    }
    /// <summary>
    /// Gets the maximum private memory consumption of the current process.
    /// </summary>
    public static long PeakPrivateBytes
    {
      get { _proc.Refresh(); return _proc.PeakWorkingSet64; }
    }
    /// <summary>
    /// Gets the working set memory consumption of the current process.
    /// </summary>
    public static long WorkingSet
    {
      get { _proc.Refresh(); return _proc.WorkingSet64; }
    }
    /// <summary>
    /// Gets the maximum working set memory consumption of the current process.
    /// </summary>
    public static long MaxWorkingSet
    {
      // MaxWorkingSet is an IntPtr, so it is widened to long to match the other memory properties.
      get { return _proc.MaxWorkingSet.ToInt64(); }
    }
    /// <summary>
    /// Gets the amount of operating system resource handles that the current process uses.
    /// </summary>
    public static int HandleCount
    {
      get { return _proc.HandleCount; }
    }
  }
}
