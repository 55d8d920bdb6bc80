/*
 * Combines two geometry groups into a new group whose objects are those of group A followed by
 * those of group B. Both inputs are single items and both must be present; if either is missing,
 * nothing is output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Components
{
  public class GH_MergeGroupComponent : GH_Component
  {
    public GH_MergeGroupComponent()
      : base("Merge Group", "GMerge", "Merge two groups", "Transform", "Util")
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{15204C6D-BBA8-403d-9E8F-6660AB8E0DF5}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.MergeGroups_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary | GH_Exposure.dropdown; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGroupParameter("Group A", "A", "First group", GH_ParamAccess.item);
      pManager.AddGroupParameter("Group B", "B", "Second group", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGroupParameter("Group", "G", "Merged group", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_GeometryGroup A = null;
      GH_GeometryGroup B = null;

      if (!DA.GetData(0, ref A)) { return; }
      if (!DA.GetData(1, ref B)) { return; }

      // A fresh group is filled rather than adding B's objects into A, so the object lists of the
      // input groups are not changed.
      GH_GeometryGroup G = new GH_GeometryGroup();
      G.Objects.AddRange(A.Objects);
      G.Objects.AddRange(B.Objects);

      DA.SetData(0, G);
    }
  }
}
