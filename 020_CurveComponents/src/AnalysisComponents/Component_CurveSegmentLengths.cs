using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the Component_CurveSegmentLengths class, which is responsible for controlling
  /// the Grasshopper Segment Lengths component.
  /// </summary>
  public class Component_CurveSegmentLengths : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveSegmentLengths class.
    /// </summary>
    public Component_CurveSegmentLengths() 
      : base("Segment Lengths", "LenSeg", "Finds the shortest and longest segments of a curve.", "Curve", "Analysis")
    {}

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to measure", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Shortest Length", "Sl", "Length of shortest segment", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Shortest Domain", "Sd", "Curve domain of shortest segment", GH_ParamAccess.item);
      pManager.AddNumberParameter("Longest Length", "Ll", "Length of longest segment", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Longest Domain", "Ld", "Curve domain of longest segment", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C)) { return; }

      // Only C1 breaks are searched, so curvature-only (G2) changes do not split segments.
      const Continuity cont = Continuity.C1_locus_continuous;
      double t0 = C.Domain.Min;
      double t1 = C.Domain.Max;
      double t = t0;
      // This is an angle tolerance in radians, so tangents count as parallel within the model's
      // angle tolerance.
      double tol = Instances.ActiveRhinoDoc.ModelAngleToleranceRadians;
      List<double> curve_params = new List<double>();

      // add start of curve if it is not a closed curve, otherwise we skip the
      // start and end of the curve if they are on top of each other with tangent
      // continuity
      if (!C.IsClosed)
      {
        curve_params.Add(t0);
        curve_params.Add(t1);
      }
      else
      {
        Vector3d tan0 = C.TangentAt(t0);
        Vector3d tan1 = C.TangentAt(t1);
        // IsParallelTo returns 1 for parallel, -1 for antiparallel and 0 otherwise; only
        // same-direction tangents count as smooth.
        if (tan0.IsParallelTo(tan1, tol) != 1)
        {
          curve_params.Add(t0);
          curve_params.Add(t1);
        }
      }

      // t0 moves past each kink found, so the search resumes after it.
      while (C.GetNextDiscontinuity(cont, t0, t1, out t))
      {
        // skip discontinuities at the end of the domain
        if( Math.Abs(t1 - t) < RhinoMath.SqrtEpsilon ) break;
        t0 = t;
        // Index 1 of DerivativeAt is the first derivative; comparing the one-sided values tells a
        // real kink from a reported but smooth point.
        Vector3d tan0 = C.DerivativeAt(t, 1, CurveEvaluationSide.Below)[1];
        Vector3d tan1 = C.DerivativeAt(t, 1, CurveEvaluationSide.Above)[1];
        if (tan0.IsParallelTo(tan1, tol) != 1)
        {
          curve_params.Add(t);
        }
      }

      // Sorting puts the end parameters and kinks in domain order so that adjacent pairs form
      // segments.
      curve_params.Sort();
      List<double> param_list = new List<double>(curve_params);

      // The sentinel values mean "no segment yet"; they are tested below to leave outputs unset
      // when fewer than two distinct parameters exist.
      double shortest_length = double.MaxValue;
      double longest_length = double.MinValue;

      Interval shortest_interval = Interval.Unset;
      Interval longest_interval = Interval.Unset;

      for (int i = 0; i < param_list.Count - 1; i++) 
      {
        Interval dd = new Interval(param_list[i], param_list[i + 1]);
        // Repeated parameters make zero-width intervals, which are skipped.
        if (dd.IsSingleton) { continue; }

        double seg_length = C.GetLength(dd);
        if (seg_length < shortest_length)
        {
          shortest_length = seg_length;
          shortest_interval = dd;
        }
        if (seg_length > longest_length)
        {
          longest_length = seg_length;
          longest_interval = dd;
        }       
      }
      // On a closed curve that is smooth at its seam, the last and first kinks bound one segment
      // that runs across the seam.
      if (C.IsClosed && param_list.Count > 0 && param_list[0] != C.Domain.Min)
      {
        Interval wrap = new Interval(param_list[param_list.Count - 1], param_list[0]);
        double seg_length = C.GetLength(new Interval(wrap.T0, C.Domain.Max)) + C.GetLength(new Interval(C.Domain.Min, wrap.T1));
        if (seg_length < shortest_length)
        {
          shortest_length = seg_length;
          shortest_interval = wrap;
        }
        if (seg_length > longest_length)
        {
          longest_length = seg_length;
          longest_interval = wrap;
        }
      }
      // A closed smooth curve with no kinks gets no parameters, so no output is set.
      if (shortest_length != double.MaxValue)
      {
        DA.SetData(0, shortest_length);
        DA.SetData(1, shortest_interval);
      }
      if (longest_length != double.MinValue)
      {
        DA.SetData(2, longest_length);
        DA.SetData(3, longest_interval);
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{F88A6CD9-1035-4361-B896-4F2DFE79272D}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveSegmentLength_24x24; }
    }
  }
}
