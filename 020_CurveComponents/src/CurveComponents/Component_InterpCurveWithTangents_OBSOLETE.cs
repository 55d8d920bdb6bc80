/*
 * An earlier tangent-constrained interpolation component that builds curves with uniform knots
 * only and has no knot-style input. Its ComponentGuid is the one
 * Component_InterpCurveWithTangentsUpgrader converts from. Hidden exposure keeps it off the
 * toolbar while the type stays registered.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_InterpCurveWithTangents_OBSOLETE : GH_Component, IGH_InitCodeAware
  {
    public Component_InterpCurveWithTangents_OBSOLETE()
      : base("Interpolate (t)", "IntCrv(t)", "Create an interpolated curve through a set of points with tangents.",
        "Curve", "Spline")
    { }

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Init code is routed to input 1, Degree.
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      pManager.AddVectorParameter("Tangent Start", "Ts", "Tangent at start of curve", GH_ParamAccess.item, Vector3d.Zero);
      pManager.AddVectorParameter("Tangent End", "Te", "Tangent at end of curve", GH_ParamAccess.item, Vector3d.Zero);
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

      if (!DA.GetData(1, ref degree)) return;

      // A degree outside 1..11 is an error that stops the solve instead of being clamped, and even
      // degrees are passed through as they are.
      if (degree < 1 || degree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Invalid curve degree ({0})", degree));
        return;
      }

      // GetData replaces these starting values, and the parameters default to the zero vector.
      Vector3d tStart = Vector3d.Unset;
      Vector3d tEnd = Vector3d.Unset;

      if (!DA.GetData(2, ref tStart)) return;
      if (!DA.GetData(3, ref tEnd)) return;

      List<GH_Point> vertices = new List<GH_Point>();

      if (!DA.GetDataList(0, vertices)) return;

      List<Point3d> pts = new List<Point3d>();

      foreach (var vertex in vertices)
      {
        if (vertex == null) continue;
        if (!vertex.IsValid) continue;
        pts.Add(vertex.Value);
      }

      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a curve");
        return;
      }

      // The knot style is always uniform here.
      var C = Curve.CreateInterpolatedCurve(pts, degree, CurveKnotStyle.Uniform, tStart, tEnd);

      if (C != null)
      {
        DA.SetData(0, C);

        double L = C.GetLength();

        // A non-finite length becomes 0.0.
        if (RhinoMath.IsValidDouble(L)) DA.SetData(1, L);
        else DA.SetData(1, 0.0);

        DA.SetData(2, C.Domain);
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E8E00FBB-9710-4cfa-A60F-2AAE50B79D06}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.InterpCrvWithTangents_24x24; }
    }
  }
}
