/*
 * Multiplies the Factor input by Double.Epsilon through the PerformOperation hook of
 * Component_AbstractFunction. Typed init code can set the factor.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.FunctionComponents
{
  public class Component_Epsilon : Component_AbstractFunction, IGH_InitCodeAware
  {
    #region Constructors
    public Component_Epsilon() : base("Epsilon", "Eps", "Returns a factor of double precision floating point epsilon.", "Maths", "Util") { }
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
      pManager.AddNumberParameter("Factor", "N", "Factor to be multiplied by epsilon", GH_ParamAccess.item, 1.0);
    }
    /// <summary>
    /// Double.Epsilon is the smallest positive double, about 4.94e-324. A factor of 1 returns that
    /// value, and a factor of 0.4 rounds to 0. A finite factor cannot overflow here, so only an
    /// infinite factor reaches the clamps to Double.MaxValue or Double.MinValue.
    /// </summary>
    protected override double PerformOperation(double x)
    {
      x *= Double.Epsilon;
      if (Double.IsPositiveInfinity(x)) return Double.MaxValue;
      if (Double.IsNegativeInfinity(x)) return Double.MinValue;
      return x;
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
    protected override System.Drawing.Bitmap Icon => MathComponents.Properties.Resources.Epsilon_24x24;
    public override Guid ComponentGuid { get { return new Guid("{DEADF87D-99A6-4980-90C3-F98350AA6F0F}"); } }
    #endregion
  }
}
