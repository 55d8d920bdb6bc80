/*
 * Component that takes square roots. Negative numbers and integers produce a complex result, while
 * points, vectors and interval ends use Math.Sqrt directly and give NaN for negative parts.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class FuncSquareRoot : AbstractGenericFunction
  {
    public FuncSquareRoot()
      : base("Square Root", "Sqrt", "Compute the square root of a value", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    public override Guid ComponentGuid => new Guid("{AD476CB7-B6D1-41c8-986B-0DF243A64146}");

    protected override Bitmap Icon => Properties.Resources.SquareRoot_24x24;

    /// <summary>
    /// Zero returns the int 0. A negative integer goes through Complex, so -4 gives 0+2i. Other
    /// values return a double.
    /// </summary>
    protected override object Func_Int(int x)
    {
      if (x == 0)
        return 0;
      if (x < 0)
        return new Complex(x, 0).SquareRoot();
      return Math.Sqrt(x);
    }

    /// <summary>
    /// Same split for numbers: 0.0 for zero, a complex root for negatives such as -9 giving 0+3i,
    /// and a double otherwise.
    /// </summary>
    protected override object Func_Num(double x)
    {
      if (x == 0.0)
        return 0.0;
      if (x < 0.0)
        return new Complex(x, 0).SquareRoot();
      return Math.Sqrt(x);
    }

    protected override object Func_Cpx(Complex x) { return x.SquareRoot(); }

    /// <summary>
    /// Unlike Func_Num, this has no complex fallback, so a negative coordinate becomes NaN.
    /// </summary>
    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Sqrt(p.X);
      double y = Math.Sqrt(p.Y);
      double z = Math.Sqrt(p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = Math.Sqrt(p.X);
      double y = Math.Sqrt(p.Y);
      double z = Math.Sqrt(p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [4, 9] becomes [2, 3].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = Math.Sqrt(x.T0), t1 = Math.Sqrt(x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
