/*
 * Registers the plug-in library with Grasshopper and supplies the name, description, icon, license
 * kind, version text, author fields and identifier it shows for the assembly.
 */
using System;
using Grasshopper.Kernel;

public class XFormComponentsInfo : GH_AssemblyInfo
{
  public XFormComponentsInfo() : base() { }
  public override string Description
  {
    get { return "Provides components for transformation and deformation operations"; }
  }
  public override System.Drawing.Bitmap Icon
  {
    get { return XformComponents.Properties.Resources.TransformComponentsLibrary; }
  }
  public override GH_LibraryLicense License
  {
    get { return GH_LibraryLicense.opensource; }
  }
  public override string Name
  {
    get { return "Transform Components"; }
  }
  public override string Version
  {
    get { return "1.0.0.0"; }
  }
  public override Guid Id
  {
    // Grasshopper identifies the library by this Guid, so it has to stay constant across builds.
    get { return new Guid("{AC1AF2EC-B5E5-4188-92C2-7ECCCE783090}"); }
  }
  public override string AuthorName
  {
    get { return "Robert TelteRa & Associates"; }
  }
  public override string AuthorContact
  {
    get { return "http://www.grasshopper3d.com"; }
  }
}
