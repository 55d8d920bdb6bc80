/*
 * Hidden, obsolete two-variable function component. The base class registers Function at index 0,
 * followed by x and y at 1 and 2, and binds each input's nickname to its value when evaluating.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ExpressionComponentsObsolete
{
  [Obsolete]
  public class Component_Function_XY : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_XY() : base("F2", "F(x,y)", "A function of two variables; {x,y}") { }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{00EC9ECD-4E1D-45ba-A8FC-DFF716DBD9E4}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "x",
          "y"
        };
      }
    }
    protected override Bitmap Icon
    {
      get
      {
        return null;
      }
    }
  }
}
