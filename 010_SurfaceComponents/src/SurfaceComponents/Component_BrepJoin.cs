/*
 * Joins a list of Breps within the document tolerance and reports, for each resulting Brep,
 * whether it is a closed solid. Null items are dropped first. A single remaining Brep is passed
 * through unjoined, while two or more go through Brep.JoinBreps and any inward-facing solid is
 * flipped before output. The two outputs are parallel lists, so the Closed flag at index i belongs
 * to the Brep at index i.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_BrepJoin : GH_Component
  {
    public Component_BrepJoin()
      : base("Brep Join", "Join",
        "Join a number of Breps together",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps", "B", "Breps to join", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Breps", "B", "Joined Breps", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Closed", "C", "Closed flag for each resulting Brep", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Brep> ghb = new System.Collections.Generic.List<GH_Brep>();
      if (!DA.GetDataList(0, ghb))
        return;

      // Plain geometry list handed to the join, and the flag list that has to stay index-aligned
      // with the Brep output.
      List<Brep> b = new List<Rhino.Geometry.Brep>();
      List<GH_Boolean> c = new List<GH_Boolean>();

      foreach (GH_Brep gb in ghb)
        if (gb != null)
          b.Add(gb.Value);

      if (b.Count == 0)
        return;

      // With one Brep there is nothing to join, so it is returned as is; on this path an inward
      // solid is not flipped.
      if (b.Count == 1)
      {
        c.Add(new GH_Boolean(b[0].IsSolid));
        DA.SetDataList(0, b);
        DA.SetDataList(1, c);
        return;
      }

      // Example: two open halves that share one edge within tolerance come back as a single Brep
      // with Closed false.
      Brep[] breps = Brep.JoinBreps(b, DocumentTolerance());
      if (breps == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep join operation failed");
        return;
      }

      if (breps == null)
        return;
      if (breps.Length == 0)
        return;

      foreach (Brep brep in breps)
      {
        if (brep.IsSolid)
        {
          c.Add(new GH_Boolean(true));

          // Flipping makes the normals of every output solid point outward.
          if (brep.SolidOrientation == BrepSolidOrientation.Inward)
            brep.Flip();
        }
        else
        {
          c.Add(new GH_Boolean(false));
        }
      }

      DA.SetDataList(0, breps);
      DA.SetDataList(1, c);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{1ADDCC85-B04E-46e6-BD4A-6F6C93BF7EFD}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.JoinBreps_24x24; }
    }
  }
}
