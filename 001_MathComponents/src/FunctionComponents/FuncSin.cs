/*
 * Component that takes the sine of a value, per coordinate for points and vectors and per end for
 * intervals. Input is in radians unless the input parameter is switched to degrees.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  public class FuncSin : AbstractGenericFunction
  {
    public FuncSin()
      : base("Sine", "Sin", "Compute the sine of a value", "Maths", "Trig")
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

    public override GH_Exposure Exposure => GH_Exposure.primary;

    public override Guid ComponentGuid => new Guid("{7663EFBB-D9B8-4c6a-A0DA-C3750A7BBE77}");

    protected override Bitmap Icon => Properties.Resources.Sine_24x24;

    /// <summary>
    /// Only reached in radian mode; an integer such as 1 gives about 0.8415.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Sin(x); }

    protected override object Func_Num(double x) { return Math.Sin(x); }

    /// <summary>
    /// Complex sine computed by the Complex type.
    /// </summary>
    protected override object Func_Cpx(Complex x) { return x.Sin(); }

    protected override object Func_Pt(Point3d p)
    {
      double x = Math.Sin(p.X);
      double y = Math.Sin(p.Y);
      double z = Math.Sin(p.Z);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = Math.Sin(p.X);
      double y = Math.Sin(p.Y);
      double z = Math.Sin(p.Z);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [0, π/2] becomes [0, 1]; wider ranges can come out
    /// reversed because sine is not monotonic.
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = Math.Sin(x.T0), t1 = Math.Sin(x.T1);
      return new Interval(t0, t1);
    }
  }
}
