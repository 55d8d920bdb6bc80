using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace AnalysisComponents
{
  public class Component_CurveDepth : GH_Component
  {
    /// <summary>
    /// Each instance of this structure contains information about depth
    /// measurements along a curve. 
    /// </summary>
    private struct DepthMeasurement
    {
      private readonly double _depth;
      private readonly double _parameter;
      private readonly Point3d _point;

      /// <summary>
      /// Measures the clear distance across the curve at one parameter by casting a line both ways,
      /// perpendicular to the tangent within the plane. Depth stays positive infinity if neither
      /// line hits the curve.
      /// </summary>
      public DepthMeasurement(Curve curve, double parameter, double span, Plane plane)
      {
        Point3d pt = curve.PointAt(parameter);
        Vector3d tn = curve.TangentAt(parameter);

        _depth = double.PositiveInfinity;
        _parameter = parameter;
        _point = pt;

        // By rotating the tangent vector, we turn it into a search vector
        // that points out of a curve.
        tn.Rotate(RhinoMath.HalfPI, plane.ZAxis);

        // The half a millimeter start dictates a safe distance away from
        // the measured curve. We need this kind of offset to avoid finding
        // the intersection between the line and the current curve segment
        // we are on.
        Line search = new Line(pt + 0.02 * tn, pt + span * tn);

        // Find the intersections and record the closest distance between
        // the intersection and the current point.
        CurveIntersections isxs = Intersection.CurveCurve(curve, new LineCurve(search), 0.01, 0.02);

        // Every intersection event is checked, so the nearest crossing sets the depth when the
        // line crosses the curve several times.
        foreach (IntersectionEvent isx in isxs)
          _depth = Math.Min(_depth, isx.PointA.DistanceTo(pt));

        // Repeat the process we just did, but pointing the opposite way.
        tn.Rotate(Math.PI, plane.ZAxis);

        search = new Line(pt + 0.02 * tn, pt + span * tn);
        isxs = Intersection.CurveCurve(curve, new LineCurve(search), 0.01, 0.02);

        foreach (IntersectionEvent isx in isxs)
          _depth = Math.Min(_depth, isx.PointA.DistanceTo(pt));
      }

      public double Depth { get { return _depth; } }
      public double Parameter { get { return _parameter; } }

      public Point3d Point { get { return _point; } }
    }
    private BoundingBox _bounds;
    private readonly List<DepthDisplay> _display = new List<DepthDisplay>();

    /// <summary>
    /// Each instance of this structure manages the display logic of
    /// a single depth measurement. Which color should a depth measurement
    /// be when it is drawn to the screen?
    /// </summary>
    private struct DepthDisplay
    {
      private readonly Line _line;
      private readonly Color _color;

      public DepthDisplay(DepthMeasurement m0, DepthMeasurement m1, GH_Gradient gradient)
      {
        _line = new Line(m0.Point, m1.Point);

        // A segment takes the smaller depth of its two ends, so a thin spot colours both segments
        // that touch it.
        double depth = Math.Min(m0.Depth, m1.Depth);
        _color = gradient.ColourAt(depth);
      }

      public Line Line { get { return _line; } }

      public void Draw(DisplayPipeline pipeline)
      {
        pipeline.DrawLine(_line, _color, 3);
      }
    }

    public Component_CurveDepth()
      : base("Curve Depth", "Depth", "Measure the depth of a curve.",
          "Curve", "Analysis")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Minimum", "Min", "Minimum depth", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Maximum", "Max", "Maximum depth", GH_ParamAccess.item, 10.0);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Minimum Parameter", "tMin", "Parameter along curve where minimum depth occurred.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Minimum Depth", "dMin", "Minimum depth of curve.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Maximum Parameter", "tMax", "Parameter along curve where maximum depth occurred.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Maximum Depth", "dMax", "Maximum depth of curve.", GH_ParamAccess.item);
    }

    /// <summary>
    /// Display segments and bounds are reset once per run, so several curves in one run all stay
    /// drawn.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      _display.Clear();
      _bounds = BoundingBox.Empty;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      if (!DA.GetData(0, ref crv))
        return;

      double dmin = double.NaN;
      double dmax = double.NaN;
      if (!DA.GetData(1, ref dmin))
        return;
      if (!DA.GetData(2, ref dmax))
        return;

      if (crv == null)
        return;

      // Depth is measured within the curve plane, so non-planar curves are turned away before any
      // sampling.
      if (!crv.IsPlanar())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only planar curves have a sensible depth metric.");
        return;
      }

      // The measurement span must be greater than the diagonal of the
      // bounding box. If we didn't do that, we could well miss a location
      // where the curve is perpendicular to the local tangent.
      const double eps = 1.1;

      var box = crv.GetBoundingBox(false);
      // With eps = 1.1, a curve whose box diagonal is 10 is searched 11 units out, enough to reach
      // any part of the curve from any point.
      double span = eps * box.Diagonal.Length;

      Plane plane;
      if (!crv.TryGetPlane(out plane))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve plane could not be determined.");
        return;
      }

      GH_Gradient g = new GH_Gradient();
      // The red band below the minimum is only added when it starts above zero, so grips stay in
      // increasing order.
      if (dmin > 0.0)
        g.AddGrip(0.0, Color.OrangeRed);

      g.AddGrip(dmin, Color.Orange, Color.LimeGreen);

      g.AddGrip(dmax, Color.Green, Color.Orange);

      // Two grips at 1.5 times the maximum make a sharp step from orange-red to crimson instead of
      // a blend. Above the maximum they are skipped when dmax is already double.MaxValue.
      if (dmax < double.MaxValue)
      {
        g.AddGrip(1.5 * dmax, Color.OrangeRed);
        g.AddGrip(1.5 * dmax, Color.Crimson);
        g.AddGrip(double.MaxValue, Color.DarkRed);
      }

      Interval domain = crv.Domain;

      // Fifty samples per span; with 3 spans that gives 150 intervals, 151 measurements and 150
      // coloured segments.
      int mcnt = 50 * crv.SpanCount;
      DepthMeasurement[] ms = new DepthMeasurement[mcnt + 1];
      for (int i = 0; i <= mcnt; i++)
      {
        double t = i / (double)(mcnt);
        t = domain.ParameterAt(t);

        ms[i] = new DepthMeasurement(crv, t, span, plane);
      }

      for (int i = 0; i < ms.Length - 1; i++)
      {
        var line = new DepthDisplay(ms[i], ms[i + 1], g);
        _bounds.Union(line.Line.BoundingBox);
        _display.Add(line);
      }
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        // The coloured segments are added to the preview bounds so they are not clipped from view.
        var clip = base.ClippingBox;
        clip.Union(_bounds);
        return clip;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{A583F722-240A-4FC9-AA1D-021720A4516A}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      foreach (var d in _display)
        d.Draw(args.Display);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return null;
      }
    }

  }
}
