/*
 * Produces Steps + 1 numbers evenly spaced from the start to the end of a domain, with both ends
 * included. SolveInstance returns without output on missing data, an invalid domain or a
 * non-positive step count. Otherwise it samples the domain at the normalized parameters i / Steps.
 * Init code sets the Steps input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Range : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Range() : base("Range", "Range", "Create a range of numbers.", "Sets", "Sequence") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }
    #endregion
    #region Custom Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntervalParameter("Domain", "D", "Domain of numeric range", GH_ParamAccess.item, new Interval(0.0, 1.0));
      pManager.AddIntegerParameter("Steps", "N", "Number of steps", GH_ParamAccess.item, 10);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Range", "R", "Range of numbers", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameters
      var domain = default(Interval);
      var steps = 0;
      if (!DA.GetData(0, ref domain)) return;
      if (!DA.GetData(1, ref steps)) return;
      if (!domain.IsValid) return;
      // Rejecting zero here also keeps the division by steps below from dividing by zero.
      if (steps <= 0) return;

      // Create list of numbers
      var myList = new List<GH_Number>();
      // The loop is inclusive at both ends, so N steps give N + 1 values. Domain (0, 1) with 4
      // steps gives 0, 0.25, 0.5, 0.75, 1.
      for (var i = 0; i <= steps; i++)
      {
        // The cast makes this a floating-point division. Integer division would give 0 for every i
        // below steps.
        var t = i / (double)steps;
        // ParameterAt maps t linearly from T0 to T1. A reversed domain such as (10, 0) with 4
        // steps yields the descending values 10, 7.5, 5, 2.5, 0.
        var x = domain.ParameterAt(t);
        myList.Add(new GH_Number(x));
      }

      // Yield output
      DA.SetDataList(0, myList);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon => MathComponents.Properties.Resources.Range_24x24;
    public override Guid ComponentGuid => new Guid("{9445CA40-CC73-4861-A455-146308676855}");
    protected override string HelpDescription
    {
      get
      {
        return base.Description + " The numbers are spaced equally inside a numeric domain. Use this component if you need to create numbers between extremes. If you need control over the interval between successive numbers, you should be using the [Series] component.";
      }
    }
    #endregion
  }
}
