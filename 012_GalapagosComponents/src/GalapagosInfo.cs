/*
 * Describes the assembly to Grasshopper: name, description, icon, licence, version, identifying
 * Guid and author details, each returned as a constant value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;

namespace GalapagosComponents
{
  public class GalapagosInfo : GH_AssemblyInfo
  {
    public GalapagosInfo()
      : base()
    {}

    public override String Description
    {
      get
      {
        return "Implements the Galapagos Evolutionary Solver within Grasshopper.";
      }
    }

    public override System.Drawing.Bitmap Icon
    {
      get
      {
        return GalapagosComponents.Resources.Galapagos_24x24;
      }
    }

    public override Grasshopper.Kernel.GH_LibraryLicense License
    {
      get
      {
        return GH_LibraryLicense.opensource;
      }
    }

    public override String Name
    {
      get
      {
        return "Galapagos";
      }
    }

    /// <summary>
    /// The version string is a fixed literal here, not read from the assembly metadata.
    /// </summary>
    public override String Version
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
        return new Guid("{E69797FD-7922-4824-A578-ABDECEDAA4AE}");
      }
    }

    public override String AuthorName
    {
      get
      {
        return "Plugin Author";
      }
    }
    public override String AuthorContact
    {
      get
      {
        return "author@plugin-vendor.example";
      }
    }
  }
}
