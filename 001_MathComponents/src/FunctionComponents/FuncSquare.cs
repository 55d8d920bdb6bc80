/*
 * Component that squares a value. Numbers and integers are multiplied directly, complex values use
 * Complex.Square, and points, vectors and interval ends are squared component by component.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  public class FuncSquare : AbstractGenericFunction
  {
    public FuncSquare()
      : base("Square", "Sqr", "Compute the square of a value", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    public override Guid ComponentGuid => new Guid("{2280DDE4-9FA2-4b4a-AE2F-37D554861367}");

    protected override Bitmap Icon => Properties.Resources.Square_24x24;

    /// <summary>
    /// Integer multiplication keeps the result an int, so 4 gives 16 as an integer.
    /// </summary>
    protected override object Func_Int(int x) { return x * x; }

    protected override object Func_Num(double x) { return x * x; }

    /// <summary>
    /// Complex square computed by the Complex type.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Square(); }

    protected override object Func_Pt(Point3d p)
    {
      double x = Math.Pow(p.X, 2);
      double y = Math.Pow(p.Y, 2);
      double z = Math.Pow(p.Z, 2);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = Math.Pow(p.X, 2);
      double y = Math.Pow(p.Y, 2);
      double z = Math.Pow(p.Z, 2);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is squared separately, so [-2, 3] becomes [4, 9] and [-3, 2] becomes [9, 4].
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = x.T0, t1 = x.T1;
      return new Interval(t0 * t0, t1 * t1);
    }
  }
}
