/*
 * Removes all trims from a surface and outputs the bare surface. An input that is already a single
 * untrimmed face is passed on unchanged. Otherwise a duplicate is untrimmed, so the input object
 * is not modified, and a failed untrim raises an error with no output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_Untrim : GH_Component
  {
    public Component_Untrim()
      : base("Untrim", "Untrim",
        "Remove all trim curves from a surface.",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Untrimmed surface", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      GH_Surface ghbase = null;
      if (!iData.GetData(0, ref ghbase))
        return;

      // IsSurface marks a Brep that is one face with no trims, so in that case there is nothing to
      // remove.
      if (!ghbase.Value.IsSurface)
      {
        // Untrim works on the duplicate, which leaves the upstream value intact.
        GH_Surface gh_surface = ghbase.DuplicateSurface();
        if (!gh_surface.Untrim())
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Untrimming failed");
          return;
        }
        iData.SetData(0, gh_surface);
      }
      else
      {
        iData.SetData(0, ghbase);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FA92858A-A180-4545-AD4D-0DC644B3A2A8}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.UnTrim_24x24; }
    }
  }
}
