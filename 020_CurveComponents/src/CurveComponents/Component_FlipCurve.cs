using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Component_FlipCurve
  /// </summary>
  public class Component_FlipCurve : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_FlipCurve class.
    /// </summary>
    public Component_FlipCurve()
      : base("Flip Curve", "Flip",
        "Flip a curve using an optional guide curve.",
        "Curve", "Util")
    {
    }

    protected override string HelpDescription
    {
      get
      {
        // The two sentences are joined with no space between them.
        return base.Description +
          " If more than 50% of the base curve orientation is anti-parallel to the guide curve, the base curve is flipped and the 'flip action' is set to True." +
          "If no guide is provided, the curve is always flipped.";
      }
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to flip", GH_ParamAccess.item);
      pManager.AddCurveParameter("Guide", "G", "Optional guide curve", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Flipped curve", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Flag", "F", "Flip action", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      if (!DA.GetData(0, ref curve)) return;

      Curve guide = null;
      // The guide is optional. If it is missing, the curve is always reversed and the flag is
      // true.
      DA.GetData(1, ref guide);

      if (null == guide)
      {
        curve.Reverse();
        DA.SetData(0, curve);
        DA.SetData(1, true);
        return;
      }

      // A closed guide is never treated as linear. Straightness is measured against 1% of the
      // guide's length.
      bool isLinear = !guide.IsClosed && guide.IsLinear(guide.GetLength() * 0.01);

      if (isLinear)
      {
        Vector3d dirGuide = guide.PointAtEnd - guide.PointAtStart;
        if (curve.IsClosed)
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "A closed curve cannot be compared to a linear guide");
          DA.SetData(0, curve);
          DA.SetData(1, false);
          return;
        }
        Vector3d dirCurve = curve.PointAtEnd - curve.PointAtStart;
        // A 90° tolerance makes this return 1 for any angle below 90°, so only the end-to-end
        // chords decide.
        if (dirGuide.IsParallelTo(dirCurve, RhinoMath.ToRadians(90.0)) == 1)
        {
          // Curve goes along with the guide, so do not flip
          DA.SetData(0, curve);
          DA.SetData(1, false);
          return;
        }
        // Default action is to flip the curve
        curve.Reverse();
        DA.SetData(0, curve);
        DA.SetData(1, true);
        return;
      }

      Plane pCrv = CurvePlane(curve);
      Plane pGuide = CurvePlane(guide);
      Polyline pl_crv = curve.ToNurbsCurve().Points.ControlPolygon();
      Polyline pl_guide = guide.ToNurbsCurve().Points.ControlPolygon();
      Vector3d v = pCrv.ZAxis;
      // Returns 1 when the plane normals agree within 45°, -1 when they are opposed, and 0
      // otherwise. Each case is handled below.
      int rc = v.IsParallelTo(pGuide.ZAxis, RhinoMath.ToRadians(45.0));
      if (0 == rc)
      {
        // Oops, can't compare by areas, because it's not in the same plane
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Guide and curve are not roughly co-planar, flipping may be unpredictable.");
        // Assume the guide curve is describing an aligment path
        if (IsAligned(curve, guide))
        {
          // Do not flip the curve
          DA.SetData(0, curve);
          DA.SetData(1, false);
        }
        else
        {
          // Flip the curve, since there is no plane overlap and the segments are not aligned.
          curve.Reverse();
          DA.SetData(0, curve);
          DA.SetData(1, true);
        }
        return;
      }

      if (1 == rc)
      {
        bool dir_crv = IsClockwise(pl_crv, pCrv);
        bool dir_guide = IsClockwise(pl_guide, pGuide);
        if (dir_crv == dir_guide)
        {
          // They go in the same direction, so no 'flip' action is performed
          DA.SetData(0, curve);
          DA.SetData(1, false);
        }
        else
        {
          curve.Reverse();
          DA.SetData(0, curve);
          DA.SetData(1, true);
        }
        return;
      }

      // In this case the normals are anti-parallel, so matching winding in each curve's own plane
      // means opposite real directions.
      bool rev_crv = IsClockwise(pl_crv, pCrv);
      bool rev_guide = IsClockwise(pl_guide, pGuide);
      if (rev_crv != rev_guide)
      {
        // The planes are anti-parallel, so opposite orientations mean the same direction and no 'flip' action is performed
        DA.SetData(0, curve);
        DA.SetData(1, false);
      }
      else
      {
        // They go in different directions, so perform 'flip' action
        curve.Reverse();
        DA.SetData(0, curve);
        DA.SetData(1, true);
      }
    }

    private Plane CurvePlane(Curve curve)
    {
      Plane result;
      // A plane is tried first with a tolerance of 1% of the length. If that fails, a plane is
      // fitted to the control points, and Plane.Unset is returned when no plane can be found.
      if (curve.TryGetPlane(out result, curve.GetLength() * 0.01)) return result;

      // Fit plane to control points
      Polyline pl = curve.ToNurbsCurve().Points.ControlPolygon();
      if (Plane.FitPlaneToPoints(pl, out result) == PlaneFitResult.Success) return result;

      return Plane.Unset;
    }

    /// <summary>
    /// Finds the winding of the control polygon in the given plane's 2D frame, closing the polygon
    /// if needed. It works on the struct copy passed in, whose point list is shared with the
    /// caller.
    /// </summary>
    private bool IsClockwise(Polyline cp, Plane plane)
    {

      cp.Transform(Rhino.Geometry.Transform.PlaneToPlane(plane, Plane.WorldXY));
      cp.Transform(Rhino.Geometry.Transform.PlanarProjection(Plane.WorldXY));
      if (!cp.IsClosed) cp.Add(cp[0]);

      double area = 0.0;
      // Trapezoid sum of the signed area. A positive total means clockwise in the XY orientation
      // of the plane.
      for (int i = 0; i < cp.Count - 1; i++)
        area += (cp[i + 1].X - cp[i].X) * (cp[i + 1].Y + cp[i].Y);

      return (area > 0.0);
    }

    private bool IsAligned(Curve curve, Curve guide)
    {
      // Takes up to three samples per span and votes with each sample: +1 when the tangent agrees
      // with the guide's tangent at the closest point, -1 otherwise. Ties count as aligned.
      int spans = curve.SpanCount * Math.Min(curve.Degree, 3);
      int rc = 0;
      for (int i = 0; i < spans; i++)
      {
        double t = curve.Domain.ParameterAt(i / (double)spans);
        Point3d pt = curve.PointAt(t);
        Vector3d tan = curve.TangentAt(t);
        double t_guide;
        if (!guide.ClosestPoint(pt, out t_guide)) continue;
        Vector3d tan_guide = guide.TangentAt(t_guide);
        int iParallel = tan.IsParallelTo(tan_guide, RhinoMath.ToRadians(90.0));
        if (iParallel >= 0) rc++;
        else rc--;
      }
      return (rc >= 0);
    }

    #region properties
    /// <summary>
    /// The hidden status options:
    /// Always visible: GH_Exposure.primary
    /// Visible unless hidden by cluster parents: GH_Exposure.secondary
    /// Hidden by default: GH_Exposure.tertiary
    /// Always hidden: GH_Exposure.hidden
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{22990B1F-9BE6-477c-AD89-F775CD347105}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.CurveFlip_24x24;
      }
    }
    #endregion
  }
}
