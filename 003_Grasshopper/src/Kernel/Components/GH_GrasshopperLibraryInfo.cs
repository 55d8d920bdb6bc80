/*
 * Describes the core library to the host through overridden GH_AssemblyInfo properties. The name,
 * description, license tier, icon, Guid and author details are fixed values, and the version
 * string comes from Versioning. Every getter returns a constant or a static value, so the
 * properties hold no state and need no order of calls.
 */
using System;
using System.ComponentModel;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;


// core library info
namespace Grasshopper.Kernel.Components
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class GH_GrasshopperLibraryInfo : GH_AssemblyInfo
  {
    #region Properties
    public GH_GrasshopperLibraryInfo() : base() { }
    public override string Name
    {
      get { return "Grasshopper"; }
    }
    public override string Description
    {
      get { return "Grasshopper core library"; }
    }
    public override string Version
    {
      get { return Versioning.VersionString; }
    }
    public override GH_LibraryLicense License
    {
      get { return GH_LibraryLicense.beta; }
    }
    public override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Grasshopper_Core_24x24; }
    }
    public override Guid Id
    {
      // Builds a new Guid from the same literal on every get, so the identifier stays the same
      // across calls and sessions. Changing the literal would give the library a different
      // identity.
      get { return new Guid("{E0D8B0DC-549E-442b-91BB-F975C585C42A}"); }
    }
    public override string AuthorName
    {
      get { return "Altalix TelteRa & Associates"; }
    }
    public override string AuthorContact
    {
      get { return "http://www.grasshopper.example"; }
    }
    #endregion
  }
}
