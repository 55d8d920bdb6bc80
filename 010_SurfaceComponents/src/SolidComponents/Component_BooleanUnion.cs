/*
 * Merges a list of Breps into whatever solids the boolean union yields. Null entries are removed,
 * an empty list stops with a warning, and a single Brep is passed through without calling the
 * union.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BooleanUnion : GH_Component
  {
    public Component_BooleanUnion()
      : base("Solid Union", "SUnion", "Perform a solid union on a set of Breps.", "Intersect", "Shape")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps", "B", "Breps to union", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Result", "R", "Union result", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var breps = new List<Brep>();
      if (!DA.GetDataList<Brep>(0, breps))
        return;
      // Walking backwards keeps RemoveAt from skipping entries, e.g. two adjacent nulls at indices
      // 2 and 3 are both removed.
      for (int i = breps.Count - 1; i >= 0; i--)
      {
        if (breps[i] == null)
          breps.RemoveAt(i);
      }
      if (breps.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No Brep geometry could be reconstructed");
        return;
      }
      // With one Brep there is nothing to merge, so it is output as it is.
      if (breps.Count == 1)
      {
        DA.SetDataList(0, breps);
        return;
      }
      var result = Brep.CreateBooleanUnion(breps, GH_Component.DocumentTolerance());
      // A failed or empty union only warns; the result, null or empty, is still written to the
      // output.
      if(result == null || result.Length == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boolean Union set is empty.");
      }
      DA.SetDataList(0, result);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{10434A15-DA85-4281-BB64-A2B3A995B9C6}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BooleanUnion_24x24; }
    }
  }
}
