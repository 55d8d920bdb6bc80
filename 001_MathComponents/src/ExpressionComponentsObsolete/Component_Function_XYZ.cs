/*
 * Hidden, obsolete three-variable function component. The base class adds x, y and z as optional
 * inputs after Function, so a missing one is still bound, as an empty variant, when the expression
 * is evaluated.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace MathComponents.ExpressionComponentsObsolete
{
  [Obsolete]
  public class Component_Function_XYZ : Component_AbstractFunction_OBSOLETE
  {
    public Component_Function_XYZ() : base("F3", "F(x,y,z)", "A function of three variables; {x,y,z}.") { }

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
        return new Guid("{2F77B45B-034D-4053-8872-F38D87CBC676}");
      }
    }
    protected override string[] InputVariableNames
    {
      get
      {
        return new string[] {
          "x",
          "y",
          "z"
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
