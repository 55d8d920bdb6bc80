/*
 * Copies the trim curves of one surface's first face onto the underlying surface of another's
 * first face, within the document tolerance, and outputs the resulting Brep. Both inputs are read
 * as Breps, so only Faces[0] of each takes part. If the copy yields null, an error is raised and
 * nothing is output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_CopyTrims : GH_Component
  {
    public Component_CopyTrims()
      : base("Copy Trim", "Trim",
        "Copy UV trim data from one surface to another.",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Source", "S", "Source surface", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Target", "T", "Target surface", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Retrimmed surface", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep source = null;
      Brep target = null;

      if (!DA.GetData(0, ref source))
        return;
      if (!DA.GetData(1, ref target))
        return;

      // Only Faces[0] of each input is used, so any faces after the first in a polysurface input
      // are ignored.
      Brep srf = Brep.CopyTrimCurves(source.Faces[0], target.Faces[0], DocumentTolerance());
      if (srf == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Trim data could not be copied");
        return;
      }

      DA.SetData(0, srf);
      return;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5D192B90-1AE3-4439-BBDE-B05976FC4AC3}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.ReTrim_24x24; }
    }
  }
}
