/*
 * Component that takes the natural logarithm of numbers, complex values, point and vector
 * coordinates and interval ends. Real inputs go through Math.Log with no range check.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class FuncLog : AbstractGenericFunction
  {
    public FuncLog()
      : base("Natural logarithm", "Ln", "Compute the natural logarithm of a value.", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{23AFC7AA-2D2F-4ae7-B876-BF366246B826}");

    protected override Bitmap Icon => Properties.Resources.NaturalLogarithm_24x24;

    /// <summary>
    /// Math.Log gives negative infinity for 0 and NaN for negative input, and no error message is
    /// raised for either.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Log(x); }

    protected override object Func_Num(double x) { return Math.Log(x); }

    /// <summary>
    /// Complex input uses the Complex type's own logarithm.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Log(); }

    /// <summary>
    /// Each coordinate is handled independently, so a zero or negative coordinate yields negative
    /// infinity or NaN in that slot only.
    /// </summary>
    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Log(p.X);
      double y = Math.Log(p.Y);
      double z = Math.Log(p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
        double x = Math.Log(p.X);
        double y = Math.Log(p.Y);
        double z = Math.Log(p.Z);
        return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [1, e] becomes [0, 1].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
        double t0 = Math.Log(x.T0), t1 = Math.Log(x.T1);
        return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
