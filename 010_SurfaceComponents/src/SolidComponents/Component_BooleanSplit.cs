/*
 * Splits one Brep along the surfaces of a second Brep and outputs the fragments. When the split
 * returns nothing, the component warns and outputs the uncut input as a single item instead of an
 * empty list.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BooleanSplit : GH_Component
  {
    public Component_BooleanSplit()
      : base("Split Brep", "Split", "Split one brep with another.", "Intersect", "Shape")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Brep to split", GH_ParamAccess.item);
      pManager.AddBrepParameter("Cutter", "C", "Cutting shape", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Result", "R", "Brep fragments", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep thisBrep = null;
      Brep cutter = null;

      if (!DA.GetData(0, ref thisBrep))
        return;

      if (!DA.GetData(1, ref cutter))
        return;

      // The document's absolute tolerance decides where the two Breps are considered to meet.
      var results = thisBrep.Split(cutter, GH_Component.DocumentTolerance());
      if (results == null || results.Length == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Split did not succeed");
        // Falling back to the original keeps downstream components supplied, e.g. when the cutter
        // misses the Brep entirely.
        DA.SetDataList(0, new[] { thisBrep });
      }
      else
      {
        DA.SetDataList(0, results);
      }
      
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{EF6B26F4-F820-48D6-B0C5-85898EF8888B}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.SplitSolid_24x24; }
    }
  }
}
