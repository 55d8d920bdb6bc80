/*
 * Builds an interpolated curve through a list of points and outputs the curve, its length and its
 * domain. Degree and periodic flag are read first and the degree must lie in 1 to 11. Null or
 * invalid points are dropped, at least two must remain, and periodic input gets its loop closed
 * before interpolation.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace CurveComponents
{
  public class Component_InterpCurve_OBSOLETE : GH_Component, IGH_InitCodeAware
  {
#pragma warning disable 0618
    public Component_InterpCurve_OBSOLETE()
      : base("Interpolate", "IntCrv", "Create an interpolated curve through a set of points.", "Curve", "Spline")
#pragma warning restore 0618
    { }

    void IGH_InitCodeAware.SetInitCode(String code)
    {
      // Init code typed on the canvas goes to input 1, the degree.
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      pManager.AddBooleanParameter("Periodic", "P", "Periodic curve", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int degree = 0;
      bool periodic = false;

      // If degree or periodic data is missing, solving ends with no output.
      if (!DA.GetData(1, ref degree)) return;
      if (!DA.GetData(2, ref periodic)) return;

      if (degree < 1 || degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Invalid curve degree ({0})", degree));
        return;
      }

      var pts_input = new List<GH_Point>();
      if (!DA.GetDataList(0, pts_input)) return;

      var pts = new List<Point3d>();
      foreach (GH_Point pt in pts_input)
      {
        // Null and invalid points are skipped silently rather than failing the solve.
        if (pt == null) continue;
        if (!pt.IsValid) continue;
        pts.Add(pt.Value);
      }

      // Counted after filtering: three inputs with one null still leave two valid points and
      // proceed.
      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a curve");
        return;
      }

      if (periodic)
      {
        Point3d a = pts[0];
        // Closes the loop by repeating the first point unless the last one already coincides with
        // it; the threshold is a small tolerance, so a point equal up to floating-point noise
        // counts as closed.
        if (a.DistanceTo(pts[pts.Count - 1]) > RhinoMath.SqrtEpsilon)
          pts.Add(pts[0]);
      }

      Curve crv;

      // Periodic input uses the uniform periodic knot style; otherwise uniform knots are used.
      if (periodic)
        crv = Curve.CreateInterpolatedCurve(pts, degree, CurveKnotStyle.UniformPeriodic);
      else
        crv = Curve.CreateInterpolatedCurve(pts, degree, CurveKnotStyle.Uniform);

      // A failed interpolation leaves all three outputs empty without a message.
      if (crv != null)
      {
        DA.SetData(0, crv);

        double length = crv.GetLength();
        // A non-finite length is output as 0 so the Length output always carries a number.
        if (RhinoMath.IsValidDouble(length))
          DA.SetData(1, length);
        else
          DA.SetData(1, 0.0);

        DA.SetData(2, crv.Domain);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F5EA9D41-F062-487e-8DBF-7666CA53FBCD}"); }
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.InterpCrv_24x24;
  }
}
