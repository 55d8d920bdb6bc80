using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper;

namespace AnalysisComponents
{
  /// <summary>
  /// Lists the parameters and points where a curve fails the chosen continuity level, including the
  /// ends of open curves.
  /// </summary>
  public class Component_CurveDiscontinuity : GH_Component{

    /// <summary>
    /// Initializes a new instance of the Discontinuity class.
    /// </summary>
    public Component_CurveDiscontinuity() : base("Discontinuity", "Disc", "Find all discontinuities along a curve.", "Curve", "Analysis")
    {}

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to analyze", GH_ParamAccess.item);
      // Default level 1; the named values only label the allowed integers 1 to 3.
      pManager.AddIntegerParameter("Level", "L", "Level of discontinuity to test for (1=C1, 2=C2, 3=Cinfinite)", GH_ParamAccess.item, 1);
      Param_Integer level = pManager[1] as Param_Integer;
      if (level != null){
        level.AddNamedValue("C1 (tangency)", 1);
        level.AddNamedValue("C2 (curvature)", 2);
        level.AddNamedValue("C∞ (analytic)", 3);
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points at discontinuities", GH_ParamAccess.list);
      pManager.AddNumberParameter("Parameters", "t", "Curve parameters at discontinuities", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      int level = 1;
      if (!DA.GetData(0, ref C)) return;
      if (!DA.GetData(1, ref level)) return;

      // Levels outside 1 to 3 end the solve with an error and no output.
      Continuity cont = Continuity.C1_locus_continuous;
      switch (level){
        case 1:
          cont = Continuity.C1_locus_continuous;
          break;
        case 2:
          cont = Continuity.C2_locus_continuous;
          break;
        case 3:
          cont = Continuity.Cinfinity_continuous;
          break;
        default:
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid discontinuity level. Allowed values are: 1, 2, 3");
          return;
      }

      // Keep looking for nexts
      double t0 = C.Domain.Min; // This will be used as the next parameter from where to search
      double t1 = C.Domain.Max; // This will be used as the last domain parameter
      double t = t0; // This will be used to store the result
      // Uses the active document's angle tolerance, so results can change with document settings.
      double d = Instances.ActiveRhinoDoc.ModelAngleToleranceRadians;
      List<double> discontinuities = new List<double>();

      switch (cont){
        case Continuity.C1_locus_continuous:
          // A closed curve's seam counts as a break only if the end tangents or curvature lengths
          // disagree; an open curve always records its start.
          if (C.IsClosed){
            Vector3d v0 = C.TangentAt(t0);
            Vector3d v1 = C.TangentAt(t1);
            if (v0.IsParallelTo(v1, d) != 1) discontinuities.Add(t0);
          }else discontinuities.Add(t0);
          break;
        case Continuity.C2_locus_continuous:
          if (C.IsClosed){
            Vector3d v0 = C.CurvatureAt(t0);
            double l0 = v0.Length;
            Vector3d v1 = C.CurvatureAt(t1);
            // Only curvature magnitudes are compared, with a fixed tolerance of 1e-6 that does not
            // follow document units.
            if (Math.Abs(l0 - v1.Length) > 0.000001) discontinuities.Add(t0);
          }else discontinuities.Add(t0);
          break;
        case Continuity.Cinfinity_continuous:
          discontinuities.Add(t0);
          break;
      }

      // Each hit becomes the new start, so the search walks forward along the curve until no break
      // is left before t1.
      while (C.GetNextDiscontinuity(cont, t0, t1, out t)){
        // Stop if the value fed in is equal to the maximum curve parameter.
        // This ensures that the entire length of the curve is always looked at
        // in the event that the curve has no discontinuitues.
        if (Math.Abs(t1-t) < 4.940656E-320) break;

        // A user suggested the end would always be repeated, so I updated the loop to not record
        // the end unless the curve was not closed.
        t0 = t;

        // At level 1, a point is kept only when the tangents on either side are not parallel, so
        // kinks the library reports but that stay tangent within tolerance are dropped.
        if (level == 1){
          Vector3d tanIn = C.DerivativeAt(t, 1, CurveEvaluationSide.Below)[1];
          Vector3d tanOut = C.DerivativeAt(t, 1, CurveEvaluationSide.Above)[1];
          if (tanIn.IsParallelTo(tanOut, d) != 1) discontinuities.Add(t);
        }else discontinuities.Add(t);
      }

      // Do not record ends for closed curves
      if (!C.IsClosed) discontinuities.Add(t1);

      // Create structured output
      List<GH_Number> parameters = new List<GH_Number>();
      List<GH_Point> points = new List<GH_Point>();
      // Parameters and points are index-aligned, one point per recorded parameter.
      foreach (double d1 in discontinuities){
        parameters.Add(new GH_Number(d1));
        points.Add(new GH_Point(C.PointAt(d1)));
      }

      DA.SetDataList(0, points);
      DA.SetDataList(1, parameters);
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{269EAA85-9997-4d77-A9BA-4C58CB45C9D3}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.Discontinuity_24x24; }}

    /// <summary>
    /// The exposure of this component is set to 'secondary' so the
    /// editor will display it after the main curve components.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
  }
}
