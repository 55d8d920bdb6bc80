/*
 * A hidden factorial component that computes n! in checked 64-bit arithmetic. Once the product
 * overflows a long, it reports an error instead of producing output. A negative input yields
 * nothing, and 0 yields 1.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Factorial_OBSOLETE : GH_Component
  {
    public Component_Factorial_OBSOLETE() : base("Factorial", "Fac", "Returns the factorial of an integer.", "Maths", "Operators") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Number", "N", "Input integer", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Factorial", "F", "Factorial of {N}", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameter
      var n = -1;
      if (!DA.GetData(0, ref n)) return;

      // Check for negative input parameter
      if (n < 0) return;

      // Check edge cases
      if (n == 0) { DA.SetData(0, 1); return; }

      // In long arithmetic, 20! = 2432902008176640000 still fits, but 21! throws inside checked
      // and lands in the catch.
      var fac = (long)n;
      try
      {
        if (fac > 0)
        {
          // For n = 4 the product goes 4·3 = 12, then 24, then 24.
          for (long i = fac - 1; i >= 1; i--) fac = checked(fac * i);
        }
        else
        {
          for (long i = fac + 1; i <= -1; i++) fac = checked(fac * i);
        }
      }
      catch (Exception)
      {
        // On overflow the solve ends with only this error message and no value on the output.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Factorial resulted in mathematical overflow ({0}!)", n));
        return;
      }

      // Yield output
      DA.SetData(0, fac);
    }

    #region Properties
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    protected override Bitmap Icon => MathComponents.Properties.Resources.Factorial_24x24;
    public override Guid ComponentGuid
    {
      get { return new Guid("{80DA90E3-3EA9-4cfe-B7CC-2B6019F850E3}"); }
    }
    #endregion
  }
}
