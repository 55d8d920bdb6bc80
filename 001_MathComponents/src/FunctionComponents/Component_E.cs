/*
 * Multiplies the Factor input by Euler's number e through the PerformOperation hook of
 * Component_AbstractFunction. Typed init code can set that factor.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.FunctionComponents
{
  public class Component_E : Component_AbstractFunction, IGH_InitCodeAware
  {
    #region Constructors
    public Component_E() : base("Natural logarithm", "E", "Returns a factor of the natural number (e).", "Maths", "Util") { }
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
      pManager.AddNumberParameter("Factor", "N", "Factor to be multiplied by e", GH_ParamAccess.item, 1.0);
    }
    /// <summary>
    /// A factor of 2 gives about 5.4366. A product that overflows to infinity is clamped to
    /// Double.MaxValue or Double.MinValue, the largest finite magnitudes of either sign. This
    /// happens for factors beyond about ±6.6e307 or infinite ones. NaN passes through unchanged.
    /// </summary>
    protected override double PerformOperation(double x)
    {
      x *= Math.E;
      if (Double.IsPositiveInfinity(x)) return Double.MaxValue;
      if (Double.IsNegativeInfinity(x)) return Double.MinValue;
      return x;
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
    protected override System.Drawing.Bitmap Icon => MathComponents.Properties.Resources.eConstant_24x24;
    public override Guid ComponentGuid { get { return new Guid("{B6CAC37C-21B9-46c6-BD0D-17FF67796578}"); } }
    #endregion
  }
}
