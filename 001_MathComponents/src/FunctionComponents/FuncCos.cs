/*
 * Component that takes the cosine of a value, per coordinate for points and vectors and per end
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
  public class FuncCos : AbstractGenericFunction
  {
    public FuncCos()
      : base("Cosine", "Cos", "Compute the cosine of a value", "Maths", "Trig")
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

    public override Guid ComponentGuid => new Guid("{D2D2A900-780C-4d58-9A35-1F9D8D35DF6F}");

    protected override Bitmap Icon => Properties.Resources.Cosine_24x24;

    /// <summary>
    /// Only reached in radian mode; an integer such as 0 gives 1.0.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Cos(x); }

    protected override object Func_Num(double x) { return Math.Cos(x); }

    protected override object Func_Cpx(Complex x) { return x.Cos(); }

    protected override object Func_Pt(Point3d p)
    {
      double x = Math.Cos(p.X);
      double y = Math.Cos(p.Y);
      double z = Math.Cos(p.Z);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = Math.Cos(p.X);
      double y = Math.Cos(p.Y);
      double z = Math.Cos(p.Z);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, and cosine is not monotonic, so [0, π] becomes [1, -1], a
    /// decreasing interval.
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = Math.Cos(x.T0), t1 = Math.Cos(x.T1);
      return new Interval(t0, t1);
    }
  }
}
