/*
 * Component that takes the base-10 logarithm of numbers, complex values, point and vector
 * coordinates and interval ends. Real inputs go through Math.Log10 with no range check.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class FuncLog10 : AbstractGenericFunction
  {
    public FuncLog10()
      : base("Logarithm", "Log", "Compute the Base-10 logarithm of a value.", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{27D6F724-A701-4585-992F-3897488ABF08}");

    protected override Bitmap Icon => Properties.Resources.Logarithm_24x24;

    /// <summary>
    /// 1000 gives 3.0. Zero gives negative infinity and negatives give NaN, with no message.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Log10(x); }

    protected override object Func_Num(double x) { return Math.Log10(x); }

    /// <summary>
    /// Complex input uses the Complex type's base-10 logarithm.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Log10(); }

    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Log10(p.X);
      double y = Math.Log10(p.Y);
      double z = Math.Log10(p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = Math.Log10(p.X);
      double y = Math.Log10(p.Y);
      double z = Math.Log10(p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [1, 100] becomes [0, 2].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = Math.Log10(x.T0), t1 = Math.Log10(x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
