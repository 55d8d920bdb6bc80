/*
 * Tests one point against a list of Breps and reports whether any of them contains it, plus the
 * index of the first one that does. Breps are tried in list order and the search stops at the
 * first hit. The index refers to the position in the input list, with null and open Breps counted.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public class Component_BrepVolumeInclusionMultiple : GH_Component
  {
    public Component_BrepVolumeInclusionMultiple()
      : base("Point In Breps", "BrepsInc", "Test whether a point is inside a collection of closed breps", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Breps for inclusion test", GH_ParamAccess.list);
      pManager.AddPointParameter("Point", "P", "Point for inclusion test", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Strict", "S", "If true, then the inclusion is strict", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Inside", "I", "True if point is on the inside at least one of the Breps.", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Index", "i", "Index of first brep that contains the point, or -1", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<Brep> B = new List<Brep>();
      Point3d P = Point3d.Unset;

      if (!DA.GetDataList<Brep>(0, B))  return;
      if (!DA.GetData(1, ref P))        return;
      
      bool strict = false;
      if (!DA.GetData(2, ref strict)) return;

      // Example: for [null, open Brep, solid Brep containing P], the null is skipped, the open one
      // raises a warning, and the loop ends with Inside true and Index 2.
      for (int i = 0; i < B.Count; i++)
      {
        if (B[i] == null)
          continue;

        // Open Breps are never tested, so an open Brep that surrounds the point still cannot make
        // Inside true.
        if (!B[i].IsSolid)
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only closed Breps are supported");
        else
        {
          if (B[i].IsPointInside(P, GH_Component.DocumentTolerance(), strict))
          {
            DA.SetData(0, true);
            DA.SetData(1, i);
            // Returning here leaves the later Breps untested, so open Breps after the hit raise no
            // warning.
            return;
          }
        }
      }

      // Reached only when no solid Brep contained the point, which includes the case where every
      // entry was null or open.
      DA.SetData(0, false);
      DA.SetData(1, -1);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{859DAA86-3AB7-49cb-9EDA-F2811C984070}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.BrepInclusionMultiple_24x24; } }
  }
}
