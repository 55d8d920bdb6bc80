/*
 * Trims a target surface with the trim data of a source surface and outputs the target's first
 * face surface with the source's trims applied. An untrimmed source yields an untrimmed copy of
 * the target's first face. A failed trim yields the same copy, together with an error message.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_ReTrim : GH_Component
  {
    public Component_ReTrim()
      : base("Retrim", "Retrim",
        "Retrim a surface based on 3D trim data from another surface.",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Source", "S", "Source surface providing the UV trim data.", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Target", "T", "Target surface to be trimmed", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Retrimmed surface", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      Brep source = null;
      Brep target = null;

      if (!iData.GetData(0, ref source))
        return;
      if (!iData.GetData(1, ref target))
        return;

      // IsSurface holds for a single untrimmed face, so there are no trims to transfer and the
      // target surface is duplicated bare.
      if (source.IsSurface)
      {
        iData.SetData(0, target.Faces[0].DuplicateSurface());
      }
      else
      {
        // Only Faces[0] of each input is used, together with the document tolerance.
        Brep srf = Brep.CreateTrimmedSurface(source.Faces[0], target.Faces[0], DocumentTolerance());
        if (srf == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Retrim operation failed");
          // The untrimmed target still goes out, so the output is not empty after a failure.
          iData.SetData(0, target.Faces[0].DuplicateSurface());
        }
        else
        {
          iData.SetData(0, srf);
        }
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{A1DA39B7-6387-4522-BF2B-2EAEE6B14072}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.CopyTrims_24x24; }
    }
  }
}
