using System;
using System.Drawing;
using IOComponents.Properties;
using Grasshopper.Kernel;

namespace IOComponents
{
  /// <summary>
  /// This class provides an override for the <see cref="GH_AssemblyInfo">GH_AssemblyInfo</see> class.
  /// </summary>
  public class IOComponentsInfo : GH_AssemblyInfo
  {
    #region Properties

    /// <summary>
    /// Gets the human-readable description of the Grasshopper assembly.
    /// </summary>
    public override string Description
    {
      get
      {
        return "Provides components for file reading, writing, import & export";
      }
    }
    /// <summary>
    /// Gets the icon to use as the Grasshopper assembly logo.
    /// </summary>
    public override Bitmap Icon
    {
      get
      {
        // Each read decodes a new Bitmap from the embedded resource, so repeated reads do not
        // share one image.
        return Resources.IOLibrary_24x24;
      }
    }
    /// <summary>
    /// Gets the type of license for the Grasshopper assembly.
    /// </summary>
    public override GH_LibraryLicense License
    {
      get
      {
        return GH_LibraryLicense.developer;
      }
    }
    /// <summary>
    /// Gets the human-readable name of the Grasshopper assembly.
    /// </summary>
    public override string Name
    {
      get
      {
        return "IO Components";
      }
    }
    /// <summary>
    /// Gets the version of the Grasshopper assembly.
    /// </summary>
    public override string Version
    {
      get
      {
        // Fixed text; it is not read from the assembly's own version attribute.
        return "1.0.0.0";
      }
    }
    #endregion
    public override Guid Id
    {
      // Identifies this library to Grasshopper; keep this GUID unchanged across builds, or the
      // library is treated as a different one.
      get { return new Guid("{7A7A8997-4A5F-4C82-AFC9-47652450EB3A}"); }
    }

    public override string AuthorName
    {
      get { return "Example Vendor Ltd"; }
    }

    public override string AuthorContact
    {
      get { return "http://www.plugin-vendor.example"; }
    }
  }
}
