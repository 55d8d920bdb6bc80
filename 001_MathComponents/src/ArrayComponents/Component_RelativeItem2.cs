/*
 * Pairs each item of tree A with a partner in tree B, located through a text offset parsed by
 * GH_PathOffset. For each item of A at path P and index j, the mask resolves a path and index
 * inside B. Pairs it cannot resolve are dropped from both outputs, which keeps them aligned.
 * Outputs are keyed by A's paths. Unlike the single-tree variant, gap logic is left on, and all
 * five inputs must arrive before anything is computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_RelativeItem2 : GH_Component
  {
    public Component_RelativeItem2()
      : base("Relative Items", "RelItem2", "Retrieve a relative item combo from two data trees", "Sets", "Tree")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree A", "A", "First Data Tree", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Tree B", "B", "Second Data Tree", GH_ParamAccess.tree);
      pManager.AddTextParameter("Offset", "O", "Relative offset for item combo", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Wrap Paths", "Wp", "Wrap paths when the shift is out of bounds", GH_ParamAccess.item, false);
      pManager.AddBooleanParameter("Wrap Items", "Wi", "Wrap items when the shift is out of bounds", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Item A", "A", "Item in tree A", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Item B", "B", "Relative item in tree B", GH_ParamAccess.tree);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.senary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{2653B135-4DF1-4a6b-820C-55E2AD3BC1E0}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.RelativeItem2_24x24; }
    }
    
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Get fixed inputs
      GH_Structure<IGH_Goo> treeA = null;
      GH_Structure<IGH_Goo> treeB = null;
      string                offset = null;
      bool                  wrapP = false;
      bool                  wrapI = false;

      // Get variable inputs
      if (!DA.GetDataTree(0, out treeA)) return;
      if (!DA.GetDataTree(1, out treeB)) return;
      // The offset is read after both trees; any missing input ends the solve and leaves both
      // outputs unset.
      if (!DA.GetData(2, ref offset)) return;
      if (!DA.GetData(3, ref wrapP)) return;
      if (!DA.GetData(4, ref wrapI)) return;

      // Parse offset
      GH_PathOffset mask = GH_PathOffset.ParseString(offset);
      // An offset that cannot be parsed raises an error and stops the solve before either tree is
      // walked.
      if (mask == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset mask is not valid");
        return;
      }
      // The wrap toggles are placed on the mask before any offset is computed, so they govern
      // every item in this solve.
      mask.PathWrap = wrapP;
      mask.ItemWrap = wrapI;

      // Process each data item
      GH_Structure<IGH_Goo> A = new GH_Structure<IGH_Goo>();
      GH_Structure<IGH_Goo> B = new GH_Structure<IGH_Goo>();
      for (int i = 0; i < treeA.PathCount; i++)
      {
        GH_Path            P = treeA.Path(i);
        List<IGH_Goo> L = treeA.Branches[i];
        for (int j = 0; j < L.Count; j++)
        {
          // Get relative item
          GH_Path offsetP = null;
          int     offsetI = 0;
          // Tree B, not tree A, decides whether the offset path and index exist, so the two trees
          // can differ in shape as long as each partner exists in B.
          if (!mask.OffsetPath(P, j, treeB, ref offsetP, ref offsetI))
            continue;

          // Get current value and append to "A" list at path P
          IGH_Goo valueA = treeA[P  ][j    ];
          IGH_Goo valueB = treeB[offsetP][offsetI];
          A.Append(valueA, P);
          // The B value is stored under P, A's path, rather than offsetP, so each partner sits in
          // the same branch as its A item.
          B.Append(valueB, P);
        }
      }

      DA.SetDataTree(0, A);
      DA.SetDataTree(1, B);
    }
  }
}
