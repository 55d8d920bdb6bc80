/*
 * Component that cubes a value. Numbers and integers are multiplied directly, complex values are
 * raised to 3, and points, vectors and interval ends are cubed component by component.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  public class FuncCube : AbstractGenericFunction
  {
    public FuncCube()
      : base("Cube", "Cube", "Compute the cube of a value", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{7E3185EB-A38C-4949-BCF2-0E80DEE3A344}");

    protected override Bitmap Icon => Properties.Resources.Cube_24x24;

    /// <summary>
    /// Integer multiplication keeps the result an int, so 3 gives 27 as an integer, unlike the
    /// Math.Pow-based point and vector hooks.
    /// </summary>
    protected override object Func_Int(int x) { return x * x * x; }

    protected override object Func_Num(double x) { return x * x * x; }

    /// <summary>
    /// Complex cube, computed with Power and the exponent 3+0i.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Power(new Complex(3, 0)); }

    protected override object Func_Pt(Point3d p)
    {
      double x = Math.Pow(p.X, 3);
      double y = Math.Pow(p.Y, 3);
      double z = Math.Pow(p.Z, 3);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = Math.Pow(p.X, 3);
      double y = Math.Pow(p.Y, 3);
      double z = Math.Pow(p.Z, 3);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Cubing keeps the order, so [-2, 3] becomes [-8, 27].
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = x.T0, t1 = x.T1;
      return new Interval(t0 * t0 * t0, t1 * t1 * t1);
    }
  }
}
