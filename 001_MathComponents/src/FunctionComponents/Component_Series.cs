/*
 * Emits Count numbers that start at Start and grow by Step each time, an arithmetic series rather
 * than a fixed range. Missing inputs or a zero count produce no output, and a negative count also
 * raises a warning. Init code sets the Count input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Series : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Series() : base("Series", "Series", "Create a series of numbers.", "Sets", "Sequence") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      // Index 2 is the Count input, the third one registered below.
      AssignInitCodeToInputParameter(2, code);
    }
    #endregion
    #region Custom Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Start", "S", "First number in the series", GH_ParamAccess.item, 0.0);
      pManager.AddNumberParameter("Step", "N", "Step size for each successive number", GH_ParamAccess.item, 1.0);
      pManager.AddIntegerParameter("Count", "C", "Number of values in the series", GH_ParamAccess.item, 10);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Series", "S", "Series of numbers", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameters
      var start = 0.0;
      var step = 0.0;
      var count = 0;
      if (!DA.GetData(0, ref start)) return;
      if (!DA.GetData(1, ref step)) return;
      if (!DA.GetData(2, ref count)) return;

      // Check for mathematical algorithm soundness
      if (count < 0)
      {
        // A negative count is flagged with a warning on the canvas, while a zero count just leaves
        // the output empty.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Series with negative count ignored.");
        return;
      }
      else if (count == 0)
      {
        return;
      }

      // Create series of numbers
      var myList = new List<GH_Number>();
      // Each value is the previous one plus Step, so Start 0, Step 0.5 and Count 4 give 0, 0.5, 1,
      // 1.5. The last value is Start + (Count - 1)·Step.
      var myDouble = start;
      for (var i = 1; i <= count; i++)
      {
        myList.Add(new GH_Number(myDouble));
        // A negative or zero Step is accepted and gives a descending or constant series.
        myDouble += step;
      }

      // Yield output
      DA.SetDataList(0, myList);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon => MathComponents.Properties.Resources.Series_24x24;
    public override Guid ComponentGuid => new Guid("{E64C5FB1-845C-4ab1-8911-5F338516BA67}");
    protected override string HelpDescription
    {
      get
      {
        // The help panel adds guidance pointing to Range when the numbers must fit between fixed
        // bounds.
        return base.Description + " The numbers are spaced according to the {Step} value. If you need to distribute numbers inside a fixed numeric range, consider using the [Range] component instead.";
      }
    }
    #endregion
  }
}
