using System;
using System.Runtime.InteropServices;
using Rhino.PlugIns;

[assembly: Guid("08e6fbcf-ee1e-4bc3-a6b9-1719194f30fc")]

namespace Export_DAE
{
  /// <summary>
  /// The plug-in of this assembly; the host creates it so the assembly's commands can load.
  /// </summary>
  public class Export_DAEPlugIn : Rhino.PlugIns.PlugIn
  {
    public Export_DAEPlugIn()
    {
    }
  }
}
