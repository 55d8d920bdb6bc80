/*
 * Builds a list of an exact length by cycling through an input pattern and truncating it where
 * needed. SolveInstance checks the length before reading the pattern and returns without output
 * when the pattern is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_RepeatData : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_RepeatData class.
    /// </summary>
    public Component_RepeatData()
      : base("Repeat Data", "Repeat", "Repeat a pattern until it reaches a certain length.", "Sets", "Sequence")
    {
    }

    public void SetInitCode(string code)
    {
      // Init code typed when the component is placed goes to the Length input at index 1.
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Pattern to repeat", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Length", "L", "Length of final pattern", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Repeated data", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int length = 0;
      if (!DA.GetData(1, ref length))
        return;
      // A length of zero passes this check and produces an empty output list.
      if (length < 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Pattern length cannot be negative");
        return;
      }

      List<IGH_Goo> data = new List<IGH_Goo>();
      if (!DA.GetDataList(0, data))
        return;

      if (data.Count == 0)
        return;

      List<IGH_Goo> result = new List<IGH_Goo>();

      // The pattern index goes back to 0 each time it reaches the pattern count. For example, {A,
      // B, C} with length 5 gives A, B, C, A, B.
      int current = -1;
      for (int i = 1; i <= length; i++)
      {
        current++;
        if (current == data.Count)
          current = 0;

        result.Add(data[current]);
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
        return Properties.Resources.Repeat_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{C40DC145-9E36-4a69-AC1A-6D825C654993}"); }
    }
  }
}
