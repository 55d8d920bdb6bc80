using System;
using System.Drawing;
using Grasshopper.Kernel;

/// <summary>
/// Place holder for plugin information.
/// </summary>
public class CurveComponentsInfo : GH_AssemblyInfo
{
  /// <summary>
  /// Default constructor.
  /// </summary>
  public CurveComponentsInfo()
    : base()
  {
  }

  /// <summary>
  /// Description of this Kernel.
  /// </summary>
  public override string Description
  {
    get { return "Provides components for curve creation, manipulation and analysis"; }
  }

  /// <summary>
  /// Icon representing this Kernel. This is the icon seen in the Rhino Plugins.
  /// manage and help utility.
  /// </summary>
  public override Bitmap Icon
  {
    get { return CurveComponents.Properties.Resources.CurveComponentLibrary; }
  }

  /// <summary>
  /// License information for this Kernel.
  /// </summary>
  public override GH_LibraryLicense License
  {
    get
    {
      return GH_LibraryLicense.developer;
    }
  }

  public override string Name
  {
    get
    {
      // The name, ID and text here describe the plug-in in the host's library listing.
      return "Curve Components";
    }
  }

  public override string Version
  {
    get
    {
      return "1.0.0.0";
    }
  }

  public override Guid Id
  {
    get
    {
      // The host identifies this assembly by this ID; changing it makes it look like a different
      // plug-in.
      return new Guid("{A36F8C3F-A2DA-46a5-85B4-D0F6CAA50E89}");
    }
  }

  public override string AuthorName
  {
    get
    {
      return "Example Curve Tools Group";
    }
  }
  public override string AuthorContact
  {
    get
    {
      return "http://www.curvetools.example";
    }
  }
}
