/*
 * Component that takes the real cube root of numbers, coordinates and interval ends while keeping
 * their sign. Complex inputs use a complex power of 1/3. The point, vector and interval hooks
 * reuse Func_Num for each component.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class FuncCubeRoot : AbstractGenericFunction
  {
    public FuncCubeRoot()
      : base("Cube Root", "Cbrt", "Compute the cube root of a value", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{5B0BE57A-31F5-4446-A11A-AE0D348BCA90}");

    protected override Bitmap Icon => Properties.Resources.CubeRoot_24x24;

    /// <summary>
    /// Math.Pow returns NaN for a negative base with exponent 1/3, so the sign is split off and
    /// restored: -8 gives -2. Zero returns the int 0, and other inputs return a double.
    /// </summary>
    protected override object Func_Int(int x)
    {
      if (x == 0)
        return 0;
      if (x < 0)
        return -Math.Pow(-x, 1.0 / 3);
      return Math.Pow(x, 1.0 / 3);
    }

    /// <summary>
    /// Returns 0.0 rather than 0 so the result is always a boxed double; the (double) unboxing
    /// casts in the hooks below would fail on a boxed int.
    /// </summary>
    protected override object Func_Num(double x)
    {
      if (x == 0)
        return 0.0;
      if (x < 0.0)
        return -Math.Pow(-x, 1.0 / 3);
      return Math.Pow(x, 1.0 / 3);
    }

    /// <summary>
    /// Complex input skips the sign split and uses a complex power with exponent 1/3.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Power(new Complex(1.0 / 3, 0)); }

    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = (double)Func_Num(p.X);
      double y = (double)Func_Num(p.Y);
      double z = (double)Func_Num(p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = (double)Func_Num(p.X);
      double y = (double)Func_Num(p.Y);
      double z = (double)Func_Num(p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end goes through Func_Num, so [-27, 8] becomes [-3, 2].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = (double)Func_Num(x.T0), t1 = (double)Func_Num(x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
