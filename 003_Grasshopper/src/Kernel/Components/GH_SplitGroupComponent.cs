/*
 * Splits one geometry group in two by object position: objects whose index appears in the index
 * list go to group A, and all others go to group B. When wrapping is on, each index is first
 * passed through GH_MathUtil.WrapInteger with the group's object count. Group B's preview is
 * hidden by default.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Components
{
  public class GH_SplitGroupComponent : GH_Component
  {
    public GH_SplitGroupComponent()
      : base("Split Group", "GSplit", "Split a group", "Transform", "Util")
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FD03419E-E1CC-4603-8A57-6DFA56ED5DEC}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.SplitGroup_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary | GH_Exposure.dropdown; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGroupParameter("Group", "G", "Group to split", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Indices", "I", "Split indices", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Wrap", "W", "Wrap indices", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGroupParameter("Group A", "A", "Group including all the indices", GH_ParamAccess.item);
      pManager.AddGroupParameter("Group B", "B", "Group excluding all the indices (hidden)", GH_ParamAccess.item);

      pManager.HideParameter(1);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_GeometryGroup G = null;
      var I = new List<int>();
      var W = false;

      if (!DA.GetData(0, ref G)) { return; }
      if (!DA.GetDataList(1, I)) { return; }
      if (!DA.GetData(2, ref W)) { return; }

      // Without wrapping, a negative or too large index matches no object and is simply ignored.
      if (W)
      {
        for (int i = 0; i < I.Count; i++)
          I[i] = GH_MathUtil.WrapInteger(I[i], G.Objects.Count);
      }

      var A = new GH_GeometryGroup();
      var B = new GH_GeometryGroup();
      
      // Objects keep their group order whatever the index order, and a repeated index has no extra
      // effect. For example, with 4 objects and indices {2, 0, 7} and no wrapping, A gets objects
      // 0 and 2, and B gets objects 1 and 3.
      for (int i = 0; i < G.Objects.Count; i++)
      {
        if (I.Contains(i))
          A.Objects.Add(G.Objects[i]);
        else
          B.Objects.Add(G.Objects[i]);
      }

      DA.SetData(0, A);
      DA.SetData(1, B);
    }
  }
}
