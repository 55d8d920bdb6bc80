/*
 * Multiplies the Factor input by the golden ratio through the PerformOperation hook of
 * Component_AbstractFunction. Typed init code can set the factor.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.FunctionComponents
{
  public class Component_Phi : Component_AbstractFunction, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Phi() : base("Golden Ratio", "Phi", "Returns a factor of the golden ratio (Phi).", "Maths", "Util") { }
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
      pManager.AddNumberParameter("Factor", "N", "Factor to be multiplied by Phi", GH_ParamAccess.item, 1.0);
    }
    protected override double PerformOperation(double x)
    {
      var phiN = 0.0;
      // The constant 0.5·(1 + √5) is about 1.6180339887, so a factor of 2 gives about 3.2361.
      phiN = x * 0.5 * (1 + Math.Sqrt(5.0));
      // A product that overflows to infinity is clamped to Double.MaxValue or Double.MinValue.
      // This happens for factors beyond about ±1.1e308 or infinite ones. NaN passes through
      // unchanged.
      if (Double.IsPositiveInfinity(phiN)) return Double.MaxValue;
      if (Double.IsNegativeInfinity(phiN)) return Double.MinValue;
      return phiN;
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
    protected override System.Drawing.Bitmap Icon => MathComponents.Properties.Resources.PhiConstant_24x24;
    public override Guid ComponentGuid { get { return new Guid("{CB22D3ED-93D8-4629-BDF2-C0C7C25AFD2C}"); } }
    #endregion
  }
}
