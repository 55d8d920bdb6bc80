/*
 * Computes n! for a non-negative integer input. It tries checked 32-bit integer arithmetic first
 * and, if that throws, tries again in double arithmetic. The generic output therefore carries a
 * GH_Integer for small n and a GH_Number for larger n. A negative input gives no output, and 0
 * gives 1. SetInitCode maps init code to the Number input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_Factorial : GH_Component, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Factorial() : base("Factorial", "Fac", "Returns the factorial of an integer.", "Maths", "Operators") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(0, code);
    }
    #endregion
    #region Component Methods
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Number", "N", "Input integer", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Factorial", "F", "Factorial of {N}", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Retrieve input parameter
      var n = 0;
      if (!DA.GetData(0, ref n)) return;

      // Check for negative input parameter
      if (n < 0) return;

      // Check edge cases
      if (n == 0) { DA.SetData(0, 1); return; }

      // Try to compute int32 factorial
      try
      {
        // 12! = 479001600 fits an int. 13! exceeds int.MaxValue, so the checked multiply throws
        // OverflowException and control falls through to the double path.
        var int32Factorial = Int32Factorial(n);
        DA.SetData(0, new GH_Integer(int32Factorial));
        return;
      }
      catch (Exception)
      {
        // NOP -- we gonna try with a double
      }

      // Try to compute double factorial
      try
      {
        // For example, 13 yields 6227020800 as a GH_Number.
        var doubleFactorial = DoubleFactorial(n);
        DA.SetData(0, new GH_Number(doubleFactorial));
        return;
      }
      catch (Exception)
      {
        // NOP -- we gonna fail with a warning
      }

      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Factorial too big to be computed ({0}!)", n));
    }
    private int Int32Factorial(int F)
    {
      // Multiplies F by F-1 down to 1, so 5 gives 20, then 60, then 120, then 120. The else branch
      // multiplies a negative F by each value from F+1 up to -1.
      if (F > 0) for (int i = F - 1; i >= 1; i--) F = checked(F * i);
      else for (int i = F + 1; i <= -1; i++) F = checked(F * i);
      return F;
    }
    private double DoubleFactorial(int F)
    {
      // Runs the same loop as Int32Factorial but accumulates in a double, without overflow
      // checking.
      double res = F;
      if (F > 0) for (int i = F - 1; i >= 1; i--) res *= i;
      else for (int i = F + 1; i <= -1; i++) res *= i;
      return res;
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
    protected override Bitmap Icon => MathComponents.Properties.Resources.Factorial_24x24;
    public override Guid ComponentGuid
    {
      get { return new Guid("{A0A38131-C5FC-4984-B05D-34CF57F0C018}"); }
    }
    #endregion
  }
}
