/*
 * Wraps Math.Atan as a one-input scalar component built on Component_AbstractFunction, and keeps
 * it hidden from the toolbar.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace MathComponents.FunctionComponents
{
  public class Component_ATan_OBSOLETE : Component_AbstractFunction
  {
    #region Constructors
    public Component_ATan_OBSOLETE() : base("ArcTangent", "ATan", "Compute the angle whose tangent is the specified number.", "Scalar", "Trig") { }
    #endregion
    #region Methods
    protected override double PerformOperation(double x)
    {
      // The result is in radians, between -π/2 and π/2. For example, 1 gives π/4, about 0.785, and
      // large inputs approach ±π/2.
      return Math.Atan(x);
    }
    #endregion
    #region Properties
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override Bitmap Icon => MathComponents.Properties.Resources.ArcTangent_24x24;
    public override Guid ComponentGuid { get { return new Guid("{7B312903-4782-438f-AA37-BA43F5083460}"); } }
    #endregion
  }
}
