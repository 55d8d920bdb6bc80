/*
 * Component that raises e to the input's value: numbers with Math.Exp, complex values with
 * Complex.Exponential, and points, vectors and interval ends one component at a time.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.FunctionComponents
{
  public class FuncExponential : AbstractGenericFunction
  {
    public FuncExponential()
      : base("Power of E", "Eº", "Raise E to the power of N.", "Maths", "Polynomials")
    { }

    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{C717F26F-E4A0-475c-8E1C-B8F77AF1BC99}");

    protected override Bitmap Icon => Properties.Resources.ePower_24x24;

    /// <summary>
    /// 0 gives 1.0; large inputs overflow to positive infinity without any message.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Exp(x); }

    protected override object Func_Num(double x) { return Math.Exp(x); }

    /// <summary>
    /// Complex exponential computed by the Complex type.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Exponential(); }

    protected override object Func_Pt(Rhino.Geometry.Point3d p)
    {
      double x = Math.Exp(p.X);
      double y = Math.Exp(p.Y);
      double z = Math.Exp(p.Z);
      return new Rhino.Geometry.Point3d(x, y, z);
    }

    protected override object Func_Vec(Rhino.Geometry.Vector3d p)
    {
      double x = Math.Exp(p.X);
      double y = Math.Exp(p.Y);
      double z = Math.Exp(p.Z);
      return new Rhino.Geometry.Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, and exp increases, so [0, 1] becomes [1, about 2.718].
    /// </summary>
    protected override object Func_Dom(Rhino.Geometry.Interval x)
    {
      double t0 = Math.Exp(x.T0), t1 = Math.Exp(x.T1);
      return new Rhino.Geometry.Interval(t0, t1);
    }
  }
}
