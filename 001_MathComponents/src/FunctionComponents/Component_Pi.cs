/*
 * Multiplies the Factor input by π through the PerformOperation hook of
 * Component_AbstractFunction. Typed init code can set the factor.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.FunctionComponents
{
  public class Component_Pi : Component_AbstractFunction, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Pi() : base("Pi", "Pi", "Returns a factor of Pi.", "Maths", "Util") { }
    #endregion
    #region IGH_InitCodeAware
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(0, code);
    }
    #endregion
    #region AbstractFunction overrides
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Factor", "N", "Factor to be multiplied by Pi", GH_ParamAccess.item, 1.0);
    }
    protected override double PerformOperation(double x)
    {
      var piN = 0.0;
      // A factor of 2 gives about 6.2832, and -0.5 gives about -1.5708.
      piN = x * Math.PI;
      // A product beyond the double range becomes infinity and is clamped to Double.MaxValue or
      // Double.MinValue, the largest finite values of either sign. This happens for factors beyond
      // about ±5.7e307.
      if (Double.IsPositiveInfinity(piN)) return Double.MaxValue;
      if (Double.IsNegativeInfinity(piN)) return Double.MinValue;
      return piN;
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
    protected override System.Drawing.Bitmap Icon => MathComponents.Properties.Resources.PiConstant_24x24;
    public override Guid ComponentGuid { get { return new Guid("{0D2CCFB3-9D41-4759-9452-DA6A522C3EAA}"); } }
    #endregion
  }
}
