using System.Drawing;
using System.Reflection;
using System;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// GH_GHALoadingEventArgs contains information regarding the GHA (or assembly) being loaded.
  /// </summary>
  public class GH_GHALoadingEventArgs : EventArgs
  {
    private GH_AssemblyInfo m_info;
    internal GH_GHALoadingEventArgs(GH_AssemblyInfo info)
    {
      // Every property below reads from this info at the time it is asked, so info must not be
      // null and later changes to it show through.
      m_info = info;
    }

    /// <summary>
    /// Gets the Name of the GHA.
    /// </summary>
    public string Name 
    { 
      get { return m_info.Name; } 
    }
    /// <summary>
    /// Gets the Icon for the GHA.
    /// </summary>
    public Bitmap Icon 
    { 
      get { return m_info.Icon; } 
    }
    /// <summary>
    /// Gets the unique Id of the GHA.
    /// </summary>
    public Guid Id 
    { 
      get { return m_info.Id; } 
    }
    /// <summary>
    /// Gets the file name (with full path) for the GHA.
    /// </summary>
    public String FileName
    {
      // FileName reports the assembly's Location, including its folder.
      get { return m_info.Location; }
    }
    /// <summary>
    /// Gets the assembly instance for the GHA.
    /// </summary>
    public Assembly Assembly
    {
      get { return m_info.Assembly; }
    }
    /// <summary>
    /// Gets the LoadingMechanism of the GHA.
    /// </summary>
    public GH_LoadingMechanism LoadingMechanism
    {
      get { return m_info.LoadingMechanism; }
    }
  }
}
