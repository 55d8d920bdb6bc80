/*
 * Hidden, obsolete one-variable function component. The base class gives it the Function input at
 * index 0 and a single optional variable input x at index 1, then evaluates the expression with x
 * bound to that input's value.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ExpressionComponentsObsolete
{
  [Obsolete]
  public class Component_Function_X : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_X() : base("F1", "F(x)", "A function of a single variable; {x}.") { }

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
        return new Guid("{0B7D1129-7B88-4322-AAD3-56FD1036A8F6}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "x"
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
