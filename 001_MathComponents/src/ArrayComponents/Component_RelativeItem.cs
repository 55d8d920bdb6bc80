/*
 * Pairs each item of a data tree with a partner item found through a text offset parsed by
 * GH_PathOffset. For every branch path and item index, the mask works out the partner's path and
 * index in the same tree. Items without a partner are skipped in both outputs, so A and B grow
 * together and stay aligned. Both items of a pair are stored under the source item's path. The two
 * wrap toggles are set on the mask before any offset is computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_RelativeItem : GH_Component
  {
    private OffsetMethod _methodIndex;
    private readonly List<OffsetMethod> _methodPath = new List<OffsetMethod>();
  
    public Component_RelativeItem()
      : base("Relative Item", "RelItem", "Retrieve a relative item combo from a data tree", "Sets", "Tree")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Tree to operate on", GH_ParamAccess.tree);
      pManager.AddTextParameter("Offset", "O", "Relative offset for item combo", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Wrap Paths", "Wp", "Wrap paths when the shift is out of bounds", GH_ParamAccess.item, false);
      pManager.AddBooleanParameter("Wrap Items", "Wi", "Wrap items when the shift is out of bounds", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Item A", "A", "Tree item", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Item B", "B", "Tree item relative to A", GH_ParamAccess.tree);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.senary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FAC0D5BE-E3FF-4bbb-9742-EC9A54900D41}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.RelativeItem_24x24; }
    }
    
    /// <summary>
    /// Runs once before the solve iterations and returns the two method fields to their empty
    /// state.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      _methodPath.Clear();
      _methodIndex = OffsetMethod.None;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Get fixed inputs
      string offset = null;
      // The offset text is read before the tree so that its keywords can decide on gap logic
      // before any other input is fetched.
      if (!DA.GetData(1, ref offset))
        return;

      string offsetU = offset.ToUpperInvariant();
      // Upper-casing makes the keyword test case-insensitive, so "wrap" and "Wrap" both match.
      if (offsetU.Contains("WRAP") || offsetU.Contains("NOWRAP") || offsetU.Contains("CLIP") || offsetU.Contains("FLIP"))
      {
        // Wrap flags set in string. Do not perform gap logic.
        DA.DisableGapLogic();
      }

      GH_Structure<IGH_Goo> tree = null;
      bool                  wrapP = false;
      bool                  wrapI = false;


      // Get variable inputs
      if (!DA.GetDataTree(0, out tree)) return;
      // Both wrap toggles default to false as registered, so wrapping is off unless the user sets
      // it.
      if (!DA.GetData(2, ref wrapP)) return;
      if (!DA.GetData(3, ref wrapI)) return;

      // Parse offset
      GH_PathOffset mask = GH_PathOffset.ParseString(offset);
      // A null mask means the text could not be parsed; the error is shown and both outputs are
      // left unset.
      if (mask == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset mask is not valid");
        return;
      }
      mask.PathWrap = wrapP;
      mask.ItemWrap = wrapI;

      // Process each data item
      GH_Structure<IGH_Goo> A = new GH_Structure<IGH_Goo>();
      GH_Structure<IGH_Goo> B = new GH_Structure<IGH_Goo>();
      for (int i = 0; i < tree.PathCount; i++)
      {
        GH_Path          P = tree.Path(i);
        List<IGH_Goo>    L = tree.Branches[i];
        for (int j = 0; j < L.Count; j++)
        {
          // Get relative item
          GH_Path offsetP = null;
          int     offsetI = 0;
          // When OffsetPath returns false, no partner is found for this item, and it is left out
          // of A and B alike.
          if (!mask.OffsetPath(P, j, tree, ref offsetP, ref offsetI))
            continue;

          // Get current value and append to "A" list at path P
          IGH_Goo valueA = tree[P  ][j    ];
          // offsetP and offsetI index into the same input tree, so B draws its items from the tree
          // being walked.
          IGH_Goo valueB = tree[offsetP][offsetI];
          // Both values go under P, the source path, not offsetP, so A and B share one branch
          // layout.
          A.Append(valueA, P);
          B.Append(valueB, P);
        }
      }

      DA.SetDataTree(0, A);
      DA.SetDataTree(1, B);
    }
  }
}
