/*
 * Base for components that combine two numbers into one. SolveInstance reads inputs 0 and 1 as
 * numbers, stops with no output if either is missing or invalid, and otherwise outputs
 * PerformOperation's result. Subclasses may replace the inputs but must keep two of them at those
 * positions.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.OperatorComponents
{
  public abstract class Component_AbstractOperator : GH_Component, IGH_InitCodeAware
  {
    public Component_AbstractOperator(string iName, string iAbbreviation, string iDescription,
      string sCategory, string sSubCategory)
      : base(iName, iAbbreviation, iDescription, sCategory, sSubCategory) { }

    /// <summary>
    /// Init code goes to the input at index 1, the second number, never to the first.
    /// </summary>
    public void SetInitCode(string code)
    {
      base.AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("First number", "A", "First number", GH_ParamAccess.item);
      pManager.AddNumberParameter("Second number", "B", "Second number", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Result", "R", "Result", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Number A = null;
      GH_Number B = null;

      if (!DA.GetData<GH_Number>(0, ref A))
        return;
      if (!DA.GetData<GH_Number>(1, ref B))
        return;

      // Invalid numbers end the solve silently, so PerformOperation only ever sees values that
      // passed IsValid.
      if (!A.IsValid)
        return;
      if (!B.IsValid)
        return;

      double result = PerformOperation(A.Value, B.Value);
      DA.SetData(0, new GH_Number(result));
    }

    protected abstract double PerformOperation(double A, double B);

    protected abstract override Bitmap Icon { get; }

    public abstract override Guid ComponentGuid { get; }
  }
}
