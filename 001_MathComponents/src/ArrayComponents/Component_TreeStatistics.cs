/*
 * Reports the structure of a data tree: every branch path, the item count of each branch, and the
 * number of paths. Both lists are filled in one pass over the tree, so the i-th length belongs to
 * the i-th path. For example, paths {0;0} and {0;1} holding 3 and 5 items give lengths 3 and 5 and
 * a count of 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_TreeStatistics : GH_Component
  {    
    public Component_TreeStatistics()
      : base("Tree Statistics", "TStat", "Get some statistics regarding a data tree.", "Sets", "Tree")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.DataTreeStatistics_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{99BEE19D-588C-41a0-B9B9-1D00FB03EA1A}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data Tree to analyze", GH_ParamAccess.tree);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPathParameter("Paths", "P", "All the paths of the tree", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Length", "L", "The length of each branch in the tree", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Count", "C", "Number of paths and branches in the tree", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Structure<IGH_Goo> T = null;
      // If no tree arrives, the solve ends and all three outputs stay unset.
      if (!DA.GetDataTree(0, out T))
        return;

      List<GH_Path> P = new List<GH_Path>();
      List<int>     L = new List<int>();
      int           C = 0;

      // A null tree still produces output: both lists are empty and the count is 0.
      if (T != null)
      {
        // PathCount gives both the count output and the loop bound, so the number of paths equals
        // the number of branches listed.
        C = T.PathCount;
        for (int i = 0; i < C; i++)
        {
          P.Add(T.Path(i));
          L.Add(T.Branch(i).Count);
        }
      }

      DA.SetDataList(0, P);
      DA.SetDataList(1, L);
      DA.SetData(2, C);
    }
  }
}
