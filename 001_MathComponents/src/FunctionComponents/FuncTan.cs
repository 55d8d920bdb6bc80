/*
 * Component that takes the tangent of a value, per coordinate for points and vectors and per end
 * for intervals. Input is in radians unless the input parameter is switched to degrees.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  public class FuncTan : AbstractGenericFunction
  {
    public FuncTan()
      : base("Tangent", "Tan", "Compute the tangent of a value", "Maths", "Trig")
    { }

    /// <summary>
    /// Marks input 0 as an angle. The base class reads that parameter's UseDegrees before each
    /// solve and converts to radians when it is set.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      base.RegisterInputParams(pManager);
      ((Param_GenericObject)pManager[0]).AngleParameter = true;
    }

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{0F31784F-7177-4104-8500-1F4F4A306DF4}");

    protected override Bitmap Icon => Properties.Resources.Tangent_24x24;

    /// <summary>
    /// Only reached in radian mode; 1 gives about 1.5574.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Tan(x); }

    protected override object Func_Num(double x) { return Math.Tan(x); }

    /// <summary>
    /// Complex tangent computed by the Complex type.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Tan(); }

    protected override object Func_Pt(Point3d p)
    {
      double x = Math.Tan(p.X);
      double y = Math.Tan(p.Y);
      double z = Math.Tan(p.Z);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = Math.Tan(p.X);
      double y = Math.Tan(p.Y);
      double z = Math.Tan(p.Z);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [0, π/4] becomes [0, 1]. Ends near π/2 give very large
    /// magnitudes.
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = Math.Tan(x.T0), t1 = Math.Tan(x.T1);
      return new Interval(t0, t1);
    }
  }
}
