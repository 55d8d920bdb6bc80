/*
 * Two hidden components that add up a list of numbers, skipping null entries. The first outputs
 * only the total; the second also outputs the running total after each non-null item. Both share a
 * name and abbreviation and differ only by GUID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using MathComponents.Properties;

namespace MathComponents.OperatorComponents
{
  public class Component_MassAddition_OBSOLETE : GH_Component
  {
    public Component_MassAddition_OBSOLETE()
      : base("Mass Addition", "MA", "Perform mass addition of a list of numbers", "Scalar", "Util")
    { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Input", "I", "Input values for mass addition", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Result", "R", "Resulting of mass addition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Number> numbers = new List<GH_Number>();
      // If the list cannot be read, nothing is output; otherwise the total starts at 0, so a list
      // holding only nulls gives 0.
      if (!DA.GetDataList<GH_Number>(0, numbers))
        return;
      double sum = 0.0;
      foreach (GH_Number ghNumber in numbers)
      {
        // Nulls are skipped rather than failing the solve.
        if (ghNumber != null)
          sum += ghNumber.Value;
      }
      DA.SetData(0, new GH_Number(sum));
    }

    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{BB64B2FB-F87A-432f-86F8-393F4EE21310}");
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.MassAddition_24x24;
      }
    }
  }

  /// <summary>
  /// Also outputs running totals; it has the same name and abbreviation as the class above but a
  /// different GUID.
  /// </summary>
  public class Component_MassAddition_OBSOLETE_AS_WELL : GH_Component
  {
    public Component_MassAddition_OBSOLETE_AS_WELL()
      : base("Mass Addition", "MA", "Perform mass addition of a list of numbers", "Scalar", "Util")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Input", "I", "Input values for mass addition", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Result", "R", "Resulting of mass addition", GH_ParamAccess.item);
      pManager.AddNumberParameter("Partial Result", "Pr", "List of partial results", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Number> numbers = new List<GH_Number>();
      if (!DA.GetDataList<GH_Number>(0, numbers))
        return;
      List<GH_Number> partialResults = new List<GH_Number>();
      double sum = 0.0;
      // Nulls add no entry, so the running list can be shorter than the input: 1, null, 2, 4 gives
      // 1, 3, 7 and a total of 7.
      for (int index = 0; index <= numbers.Count - 1; ++index)
      {
        if (numbers[index] != null)
        {
          sum += numbers[index].Value;
          // The first entry is a copy of the first non-null number; each later one adds the
          // current value to the previous entry, so the last entry equals sum.
          if (partialResults.Count == 0)
            partialResults.Add(numbers[index].DuplicateNumber());
          else
            partialResults.Add(new GH_Number(partialResults[partialResults.Count - 1].Value + numbers[index].Value));
        }
      }
      // The total is set as a plain double here, while the running totals stay as GH_Number.
      DA.SetData(0, sum);
      DA.SetDataList(1, partialResults);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{74D95062-0BEC-4a4e-9026-5141FCA954A6}");
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return MathComponents.Properties.Resources.MassAddition_24x24;
      }
    }
  }
}
