/*
 * Component that raises 2 to the input's value, treating each number, coordinate, complex value or
 * interval end as an exponent.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class Func2Power : AbstractGenericFunction
  {
    public Func2Power()
      : base("Power of 2", "2º", "Raise 2 to the power of N.", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public override Guid ComponentGuid => new Guid("{7A1E5FD7-B7DA-4244-A261-F1DA66614992}");

    protected override Bitmap Icon => Properties.Resources.TwoPower_24x24;

    /// <summary>
    /// Math.Pow returns a double, so 3 gives 8.0 and -1 gives 0.5, not an integer.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Pow(2, x); }

    protected override object Func_Num(double x) { return Math.Pow(2, x); }

    /// <summary>
    /// The base is 2+0i, raised to the complex exponent.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return new Complex(2, 0).Power(x); }

    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Pow(2, p.X);
      double y = Math.Pow(2, p.Y);
      double z = Math.Pow(2, p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = Math.Pow(2, p.X);
      double y = Math.Pow(2, p.Y);
      double z = Math.Pow(2, p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately and the order is kept, so [0, 4] becomes [1, 16].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = Math.Pow(2, x.T0), t1 = Math.Pow(2, x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
