/*
 * Evaluates a curve at parameter t for its point and tangent. It also measures the angle between
 * the tangent arriving at t and the one leaving it, which is zero where the curve is smooth and
 * positive at a kink. On a closed curve, a t at either end of the domain compares the incoming
 * tangent at the domain end with the outgoing tangent at the domain start.
 */
using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace AnalysisComponents
{
  /// <summary>
  /// Represents a component that evaluates curves and returns
  /// information about the point and tangent vector at a certain
  /// parameter.
  /// </summary>
  public class Component_EvaluateCurve : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_EvaluateCurve"/> class.
    /// </summary>
    public Component_EvaluateCurve()
      : base( "Evaluate Curve", "Eval", 
        "Evaluate a curve at the specified parameter.",
        "Curve", "Analysis" )
    {
    }

    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
        pManager.AddPointParameter("Point", "P", "Point on the curve at {t}", GH_ParamAccess.item);
        pManager.AddVectorParameter("Tangent", "T", "Tangent vector at {t}", GH_ParamAccess.item);
        pManager.AddNumberParameter("Angle", "A", "Angle (in Radians) of incoming vs. outgoing curve at {t}", GH_ParamAccess.item);
    }

    protected override void SolveInstance( IGH_DataAccess DA )
    {
      Curve C = null;
      if( !DA.GetData( 0, ref C ) )
        return;

      double t = 0.0;
      if( !DA.GetData( 1, ref t ) )
        return;
      if( !RhinoMath.IsValidDouble( t ) )
        return;

        Interval C_dom = C.Domain;

        // A parameter outside the domain by more than 1e-12 only raises a warning, and evaluation
        // still goes ahead.
        if (t < C_dom.Min - 1e-12 || t > C_dom.Max + 1e-12)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter is outside the curve domain, results may be unpredictable.");

        Vector3d T0, T1;
        bool atSeam = false;

        if (C.IsClosed)
        {
            atSeam = Math.Abs(t - C_dom.T0) < 1e-12 || Math.Abs(t - C_dom.T1) < 1e-12;
        }

        if (atSeam)
        {
            // At the seam, the incoming tangent is taken just below the domain end and the
            // outgoing tangent just above the domain start, so the angle measures the joint where
            // the closed curve meets itself.
            T0 = C.DerivativeAt(C_dom.T1, 1, CurveEvaluationSide.Below)[1];
            T1 = C.DerivativeAt(C_dom.T0, 1, CurveEvaluationSide.Above)[1];
        }
        else
        {
            T0 = C.DerivativeAt(t, 1, CurveEvaluationSide.Below)[1];
            T1 = C.DerivativeAt(t, 1, CurveEvaluationSide.Above)[1];
        }

        T0.Unitize();
        T1.Unitize();

        Point3d P0 = Point3d.Origin + T0;
        Point3d P1 = Point3d.Origin + T1;
        // The chord between the tips of two unit tangents is 2·sin(angle/2), so the angle is
        // recovered by inverting that; for example, perpendicular tangents give a chord of √2,
        // asin(0.707) = π/4, and an angle of π/2.
        double angle = 2.0 * Math.Asin(P0.DistanceTo(P1) * 0.5);

        DA.SetData(0, C.PointAt(t));
        DA.SetData(1, C.TangentAt(t));
        DA.SetData(2, angle);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid { get { return new Guid("{FC6979E4-7E91-4508-8E05-37C680779751}"); } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveEvaluate_24x24; }
    }
  }
}
