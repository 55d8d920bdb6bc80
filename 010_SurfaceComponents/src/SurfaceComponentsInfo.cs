/*
 * Describes the plug-in library to Grasshopper: its display name, icon, description, license
 * level, version, identifier and author details.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace SurfaceComponents
{
  public class SurfaceComponentsInfo : GH_AssemblyInfo
  {
    public SurfaceComponentsInfo()
    { }

    public override string Name
    {
      get { return "Surface Components"; }
    }
    public override Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.SurfaceComponentsLibrary; }
    }
    public override string Description
    {
      get { return "Provides components for surface, brep and mesh operations"; }
    }
    public override GH_LibraryLicense License
    {
      get { return GH_LibraryLicense.developer; }
    }

    public override string Version
    {
      get { return "1.0.0.0"; }
    }

    /// <summary>
    /// Grasshopper tells libraries apart by this Guid, so the same constant is returned on every
    /// call.
    /// </summary>
    public override Guid Id
    {
      get { return new Guid("{F1D28EEB-C3F6-47ce-A960-2DB91135FF94}"); }
    }

    public override string AuthorName
    {
      get { return "Northwind Geometry Labs"; }
    }
    public override string AuthorContact
    {
      get { return "http://www.surface-tools.example"; }
    }
  }
}
