/*
 * Cuts a list into consecutive chunks whose sizes come from a pattern that cycles, and puts each
 * chunk on its own branch of an output tree under the input path. Negative sizes are clamped to
 * zero with an error. A pattern that sums to zero is rejected. A zero size creates an empty
 * branch. Chunking continues until the list is used up, and the last chunk may be shorter than its
 * size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_PartitionList : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_PartitionList class.
    /// </summary>
    public Component_PartitionList()
      : base("Partition List", "Partition", "Partition a list into sub-lists", "Sets", "List")
    {
      Hidden = true;
    }
    protected override Bitmap Icon => Properties.Resources.PartitionList_24x24;
    #region Exposure
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    #endregion Exposure
    public override Guid ComponentGuid => new Guid("{5A93246D-2595-4c28-BC2D-90657634F92A}");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List to partition", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Size", "S", "Size of partitions", GH_ParamAccess.list);

      Param_Integer schema = (Param_Integer)pManager[1];
      // The Size input starts with persistent values 3 and 2, so the component gives a result even
      // when nothing is connected to it.
      schema.SetPersistentData(3, 2);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Chunks", "C", "List chunks", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> list = new List<IGH_Goo>();
      List<int> chunks = new List<int>();

      DA.GetDataList(0, list);
      DA.GetDataList(1, chunks);

      if (list.Count == 0 || chunks.Count == 0)
        return;

      int sum = 0;
      for (int i = 0; i <= chunks.Count - 1; i++)
      {
        if (chunks[i] < 0)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Partial list lengths cannot be negative.");
          chunks[i] = 0;
        }
        sum += chunks[i];
      }
      // A pattern of all zeros would never consume any items, so the chunking loop below could not
      // end.
      if (sum == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The sum-total of all partition sizes must be larger than zero");
        return;
      }

      int current = -1;
      int counter = 0;
      GH_Structure<IGH_Goo> result = new GH_Structure<IGH_Goo>();
      GH_Path root = DA.ParameterTargetPath(0);
      int iteration = -1;
      // The index into the size pattern wraps back to 0 after the last size, and the iteration
      // number names each branch. For example, 7 items with sizes {3, 2} give branches {0, 1, 2},
      // {3, 4} and {5, 6}.
      do
      {
        iteration++;
        current++;
        if (current >= chunks.Count)
          current = 0;

        int thisChunk = chunks[current];
        if (thisChunk == 0)
        {
          // A zero-size entry still claims an iteration number, so it shows up as an empty branch.
          result.EnsurePath(root.AppendElement(iteration));
          continue;
        }

        int start = counter;
        int end = counter + thisChunk;
        // The end is capped at the list length, so the last chunk simply holds whatever items are
        // left.
        end = Math.Min(end, list.Count);
        if (start >= end)
          break;

        List<IGH_Goo> fractal = new List<IGH_Goo>();
        for (int j = start; j <= end - 1; j++)
        {
          fractal.Add(list[j]);
        }
        result.AppendRange(fractal, root.AppendElement(iteration));
        counter = end;

        if (counter >= list.Count)
          break;
      }
      while (true);

      DA.SetDataTree(0, result);
    }
  }
}
