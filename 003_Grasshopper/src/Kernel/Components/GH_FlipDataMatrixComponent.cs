using System;
using System.Drawing;
using Grasshopper.Kernel.Data;

using Rh = Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Geometry;

using Grasshopper;
using Grasshopper.Kernel.Attributes;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Flip Data
  /// </summary>
  public class GH_FlipDataMatrixComponent : GH_Component
  {
    /// <summary>
    /// Creates a new instance of the FlipMatrix component.
    /// </summary>
    public GH_FlipDataMatrixComponent()
      : base("Flip Matrix", "Flip", "Flip a matrix-like data tree by swapping rows and columns.", "Sets", "Tree")
    {
      // Hides the component's geometry preview, not the component itself.
      Hidden = true;
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data matrix to flip", GH_ParamAccess.tree);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Flipped data matrix", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object is used to retrieve from inputs and store in outputs.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //Get the input data
      DA.DisableGapLogic();
      GH_Structure<IGH_Goo> tree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      // An empty tree is returned from early, which also makes sure Path(0) below exists.
      if (tree.IsEmpty) { return; }

      //Check that we're actually flipping a matrix
      int depth = tree.Path(0).Length;
      for (int i = 1; i < tree.PathCount; i++)
      {
        if (tree.Path(i).Length != depth)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All paths in the input tree must have the same length");
          return;
        }
      }

      // idx is the one path index where the paths differ, and it becomes the new per-branch index.
      // A single branch uses its last index, so {0;0} holding three items flips to
      // {0;0},{0;1},{0;2}.
      int idx = -1;
      if (tree.PathCount == 1)
      {
        idx = depth - 1;
      }
      else
      {
        for (int i = 1; i < tree.PathCount; i++)
        {
          for (int j = 0; j < depth; j++)
          {
            if (tree.Path(0)[j] == tree.Path(i)[j]) { continue; }

            // If all paths are identical, idx stays -1, and the indexer write below is then
            // reached with that value.
            if (idx < 0 || idx == j)
            {
              idx = j;
            }
            else
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All paths may only differ at a single locus");
              return;
            }
          }
        }
      }

      //Flip the matrix
      GH_Structure<IGH_Goo> ztree = new GH_Structure<IGH_Goo>();
      // Row i gathers item i from every branch, and the loop ends at the first i where every
      // branch has run out of items.
      for (int i = 0; true; i++)
      {
        List<IGH_Goo> branch = new List<IGH_Goo>();

        GH_Path path = new GH_Path(tree.Path(0));
        path[idx] = i;

        bool found = false;
        for (int j = 0; j < tree.PathCount; j++)
        {
          if (i < tree.Branches[j].Count)
          {
            branch.Add(tree.Branches[j][i]);
            found = true;
          }
          else
          {
            // Shorter branches contribute nulls so every column keeps its position across rows.
            branch.Add(null);
          }
        }

        if (found)
        {
          ztree.AppendRange(branch, path);
        }
        else
        {
          break;
        }
      }

      //Set data
      DA.SetDataTree(0, ztree);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the user interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_MatrixFlip_24x24; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{41AA4112-9C9B-42f4-847E-503B9D90E4C7}"); }
    }
  }
}
