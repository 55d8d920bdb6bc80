/*
 * Repeats each item in a list by a count taken from a stacking pattern that cycles. SolveInstance
 * reads the data before the pattern and stops without output if either is missing or empty. Both
 * inputs have persistent defaults, so the component shows a sample result when placed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_StackData : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_StackData class.
    /// </summary>
    public Component_StackData()
      : base("Stack Data", "Stack", "Duplicate individual items in a list of data", "Sets", "Sequence")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data to stack", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Stack", "S", "Stacking pattern", GH_ParamAccess.list);

      Param_GenericObject dataInput = (Param_GenericObject)pManager[0];
      Param_Integer stackInput = (Param_Integer)pManager[1];
      // The defaults stack A once, B twice, C three times and D four times.
      dataInput.SetPersistentData("A", "B", "C", "D");
      stackInput.SetPersistentData(1, 2, 3, 4);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Stacked data", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> data = new List<IGH_Goo>();
      if (!DA.GetDataList(0, data))
        return;

      if (data.Count == 0)
        return;

      List<int> stack = new List<int>();
      if (!DA.GetDataList(1, stack))
        return;

      if (stack.Count == 0)
        return;

      List<IGH_Goo> result = new List<IGH_Goo>();

      // The pattern restarts once it runs out of counts. For example, {A, B, C, D} with {1, 2}
      // gives A, B, B, C, D, D.
      int current = -1;
      for (int j = 0; j <= data.Count - 1; j++)
      {
        current++;
        if (current >= stack.Count)
          current = 0;

        // A count of zero or less runs no passes, so that item is left out of the result.
        for (int i = 1; i <= stack[current]; i++)
        {
          result.Add(data[j]);
        }
      }

      DA.SetDataList(0, result);
    }

    #region Exposure

    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

    #endregion Exposure

    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.Stack_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5FA4E736-0D82-4af0-97FB-30A79F4CBF41}"); }
    }
  }
}
