/*
 * Component that raises 10 to the input's value, treating each number, coordinate, complex value
 * or interval end as an exponent.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class Func10Power : AbstractGenericFunction
  {
    public Func10Power()
      : base("Power of 10", "10º", "Raise 10 to the power of N.", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public override Guid ComponentGuid => new Guid("{2EBB82EF-1F90-4ac9-9A71-1FE0F4EF7044}");

    protected override Bitmap Icon => Properties.Resources.PowerOfTen_24x24;

    /// <summary>
    /// Math.Pow returns a double, so negative exponents work: -2 gives 0.01.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Pow(10, x); }

    protected override object Func_Num(double x) { return Math.Pow(10, x); }

    /// <summary>
    /// The base is 10 written as a complex number with no imaginary part, raised to the complex
    /// exponent.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return new Complex(10, 0).Power(x); }

    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Pow(10, p.X);
      double y = Math.Pow(10, p.Y);
      double z = Math.Pow(10, p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = Math.Pow(10, p.X);
      double y = Math.Pow(10, p.Y);
      double z = Math.Pow(10, p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately. Because 10^x increases, the order is kept, so [1, 3] becomes
    /// [10, 1000].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = Math.Pow(10, x.T0), t1 = Math.Pow(10, x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
