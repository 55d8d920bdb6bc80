/*
 * Builds a single-span cubic NURBS curve from two end points and two tangent vectors, and outputs
 * it with its length and parameter domain. RegisterInputParams defines four inputs whose indices
 * SolveInstance reads back. SolveInstance then places the control points, sets the knots and
 * writes the three outputs.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Represents a bezier span grasshopper component.
  /// </summary>
  public class Component_BezierSpan : GH_Component
  {
    public Component_BezierSpan()
      : base("Bezier Span", "BzSpan", "Construct a bezier span from endpoints and tangents.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Start point", "A", "Start of curve", GH_ParamAccess.item);
      pManager.AddVectorParameter("Start tangent", "At", "Tangent at start", GH_ParamAccess.item);
      pManager.AddPointParameter("End point", "B", "End of curve", GH_ParamAccess.item);
      pManager.AddVectorParameter("End tangent", "Bt", "Tangent at end", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting bezier span", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d P0 = Point3d.Unset;
      Vector3d T0 = Vector3d.Unset;
      Point3d P1 = Point3d.Unset;
      Vector3d T1 = Vector3d.Unset;

      // Input indices follow the registration order. Any missing input stops the solution with no
      // output and no message.
      if (!DA.GetData<Point3d>(0, ref P0)) return;
      if (!DA.GetData<Vector3d>(1, ref T0)) return;
      if (!DA.GetData<Point3d>(2, ref P1)) return;
      if (!DA.GetData<Vector3d>(3, ref T1)) return;

      if (!P0.IsValid) return;
      if (!T0.IsValid) return;
      if (!P1.IsValid) return;
      if (!T1.IsValid) return;

      // Degree 3 with four control points: P0, P0 offset by T0, P1 offset by T1, then P1. The
      // tangent lengths set how far the inner control points sit from the ends.
      NurbsCurve crv = new NurbsCurve(3, 4);
      crv.Points[0] = new ControlPoint(P0);
      crv.Points[1] = new ControlPoint(P0 + T0);
      crv.Points[2] = new ControlPoint(P1 + T1);
      crv.Points[3] = new ControlPoint(P1);
      // Clamped uniform knots with spacing 1.0 on four degree-3 control points leave one span, so
      // the domain is one spacing long.
      crv.Knots.CreateUniformKnots(1.0);

      if (crv.IsValid)
      {
        DA.SetData(0, crv);

        double dblLength = crv.GetLength();
        // A length that is not a valid number is reported as 0.0 rather than left unset.
        if (RhinoMath.IsValidDouble(dblLength))
          DA.SetData(1, dblLength);
        else
          DA.SetData(1, 0.0);
        DA.SetData(2, crv.Domain);
      }
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    public override Guid ComponentGuid { get { return new Guid("{30CE59CE-22A1-49ee-9E21-E6D16B3684A8}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.BezierCurve_24x24; } }
  }
}
