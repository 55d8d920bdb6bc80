/*
 * Component that computes sin(x)/x and uses 1 at zero. The point, vector and interval hooks reuse
 * Func_Num per component. There is no complex hook, so complex inputs get the base class error.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.FunctionComponents
{
  public class FuncSinc : AbstractGenericFunction
  {
    public FuncSinc()
      : base("Sinc", "Sinc", "Compute the sinc (Sinus Cardinalis) of a value.", "Maths", "Trig")
    { }

    /// <summary>
    /// Marks input 0 as an angle, so the base class's degrees conversion applies before Func_Num
    /// runs.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      base.RegisterInputParams(pManager);
      ((Param_GenericObject)pManager[0]).AngleParameter = true;
    }

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    public override Guid ComponentGuid => new Guid("{A2D9503D-A83C-4d71-81E0-02AF8D09CD0C}");

    protected override Bitmap Icon => Properties.Resources.Sinc_24x24;

    /// <summary>
    /// An integer zero takes the limit value 1.0. Otherwise x is promoted to double in Sin(x)/x, so
    /// 1 gives about 0.8415.
    /// </summary>
    protected override object Func_Int(int x) { return Math.Abs(x) == 0 ? 1.0 : Math.Sin(x) / x; }

    /// <summary>
    /// Magnitudes below 1E-32 return the limit 1.0 to avoid 0/0. Every path returns a double, which
    /// the unboxing casts below rely on.
    /// </summary>
    protected override object Func_Num(double x) { return Math.Abs(x) < 1E-32 ? 1.0 : Math.Sin(x) / x; }

    protected override object Func_Pt(Point3d p)
    {
      double x = (double)Func_Num(p.X);
      double y = (double)Func_Num(p.Y);
      double z = (double)Func_Num(p.Z);
      return new Point3d(x, y, z);
    }

    protected override object Func_Vec(Vector3d p)
    {
      double x = (double)Func_Num(p.X);
      double y = (double)Func_Num(p.Y);
      double z = (double)Func_Num(p.Z);
      return new Vector3d(x, y, z);
    }

    /// <summary>
    /// Each end is mapped separately, so [0, π] becomes [1, about 0].
    /// </summary>
    protected override object Func_Dom(Interval x)
    {
      double t0 = (double)Func_Num(x.T0), t1 = (double)Func_Num(x.T1);
      return new Interval(t0, t1);
    }
  }
}
