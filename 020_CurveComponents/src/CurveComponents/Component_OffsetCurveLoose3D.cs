/*
 * Loosely offsets a curve by moving each control point of its NURBS form a set distance along its
 * own direction; the result is not an exact offset. A first pass gives each control point the
 * reversed unit bisector of the vectors to its previous and next control points. A point whose
 * neighbour sits on top of it, or whose neighbours lie in a straight line through it, gets a zero
 * direction instead. A second pass fills each zero direction from the nearest non-zero neighbours,
 * found through CpIndex, which wraps on closed and periodic curves and stops at the ends of open
 * ones. OffsetCurve runs the same steps on a curve passed in and moves its points.
 */
using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Component_OffsetCurveLoose3D
  /// </summary>
  public class Component_OffsetCurveLoose3D : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_OffsetCurveLoose3D class.
    /// </summary>
    public Component_OffsetCurveLoose3D()
      : base("Offset Loose 3D", "Offset (3D)",
        "Offset the control-points of a curve with a specified distance in 3D.",
        "Curve", "Util")
    {
    }

    #region IGH_InitCodeAware interface

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Index 1 is the Distance input, so init code typed on the canvas sets the offset distance.
      this.AssignInitCodeToInputParameter(1, code);
    }

    #endregion

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to offset", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 1.0);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting offset", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      // NaN as the start value means a distance that is never filled in fails the IsValidDouble
      // check below, the same as an infinite value.
      double distance = double.NaN;

      if (!DA.GetData(0, ref curve)) return;
      if (!DA.GetData(1, ref distance)) return;

      if (!RhinoMath.IsValidDouble(distance)) return;
      // A zero distance would leave every point where it is, so the input curve is passed through
      // unchanged.
      if (distance == 0)
      {
        DA.SetData(0, curve);
        return;
      }

      NurbsCurve nurbs = curve.ToNurbsCurve();
      int count = nurbs.Points.Count;

      Point3d[] origins = new Point3d[count];
      Vector3d[] directions = new Vector3d[count];
      Plane[] planes = new Plane[count];
      for (int i = 0; i < count; i++)
      {
        origins[i] = nurbs.Points[i].Location;
        double t = nurbs.GrevilleParameter(i);
        planes[i] = new Plane(nurbs.PointAt(t), nurbs.TangentAt(t));

        Point3d prev = PrevControlPoint(nurbs, i);
        Point3d next = NextControlPoint(nurbs, i);

        Vector3d v0 = prev - origins[i];
        Vector3d v1 = next - origins[i];
        // Skipping leaves the direction at its default zero, so the second pass fills it in; an
        // open curve's first and last points always land here, because their previous or next
        // point is themselves.
        if (!v0.Unitize()) continue;
        if (!v1.Unitize()) continue;

        // Example: point (0,0,0) with neighbours (-1,1,0) and (1,1,0) gives v0+v1 = (0,1.414,0),
        // reversed and unitized to (0,-1,0), pointing away from both neighbours.
        directions[i] = -(v0 + v1);
        if (!directions[i].Unitize()) directions[i] = Vector3d.Zero; // use alternative method for offset direction
      }

      // Adjust directions for vectors that were zero before

      for (int i = 0; i < count; i++)
      {
        // The array is updated in place, so a direction filled earlier in this pass can serve a
        // later zero point.
        if (!directions[i].IsZero) continue; // Not a target for adjustment

        Vector3d dir0 = Vector3d.Zero, dir1 = Vector3d.Zero;
        Point3d pt0 = origins[i], pt1 = origins[i];

        int affected0 = CpIndex(nurbs, i);
        // The search runs at most Points.Count steps, so on a closed curve whose directions are
        // all zero it ends after one lap instead of looping forever.
        for (int j = 0; j < nurbs.Points.Count; j++)
        {
          affected0 = CpIndex(nurbs, affected0 - 1);
          if (affected0 < 0) break;
          if (directions[affected0].IsZero) continue;
          dir0 = directions[affected0];
          pt0 = origins[affected0];
          break;
        }
        int affected1 = CpIndex(nurbs, i);
        for (int j = 0; j < nurbs.Points.Count; j++)
        {
          affected1 = CpIndex(nurbs, affected1 + 1);
          if (affected1 < 0) break;
          if (directions[affected1].IsZero) continue;
          dir1 = directions[affected1];
          pt1 = origins[affected1];
          break;
        }

        // Example: a straight two-point line has a zero direction at both ends, so no neighbour
        // direction exists and the input curve is returned with a warning.
        if (dir0.IsZero && dir1.IsZero)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve cannot be offset");
          DA.SetData(0, curve);
          return;
        }

        if (dir0.IsZero)
        {
          directions[i] = dir1;
          continue;
        }
        if (dir1.IsZero)
        {
          directions[i] = dir0;
          continue;
        }

        // t is where the point projects onto the line between the two neighbours that have
        // directions; t = 0.5 gives their average, t = 0 gives dir0.
        Line line = new Line(pt0, pt1);
        double t = line.ClosestParameter(origins[i]);
        directions[i] = dir0 + t * (dir1 - dir0);
      }

      // Adjust control-points
      for (int i = 0; i < nurbs.Points.Count; i++)
      {
        ControlPoint cp = nurbs.Points[i];
        // A positive distance moves points away from their neighbours and a negative one moves
        // them toward them; interpolated directions are not unitized, so those points can move a
        // little less than the distance.
        cp.Location += directions[i] * distance;
        nurbs.Points[i] = cp;
      }

      DA.SetData(0, nurbs);
    }

    /// <summary>
    /// Moves the given curve's control points in place and returns true. When no direction can be
    /// found it returns false with a warning, before any point has been moved.
    /// </summary>
    private bool OffsetCurve(NurbsCurve curve, double distance)
    {
      int count = curve.Points.Count;

      Point3d[] origins = new Point3d[count];
      Vector3d[] directions = new Vector3d[count];
      Plane[] planes = new Plane[count];
      for (int i = 0; i < count; i++)
      {
        origins[i] = curve.Points[i].Location;
        double t = curve.GrevilleParameter(i);
        planes[i] = new Plane(curve.PointAt(t), curve.TangentAt(t));

        Point3d prev = PrevControlPoint(curve, i);
        Point3d next = NextControlPoint(curve, i);

        Vector3d v0 = prev - origins[i];
        Vector3d v1 = next - origins[i];
        if (!v0.Unitize()) continue;
        if (!v1.Unitize()) continue;

        directions[i] = -(v0 + v1);
        if (!directions[i].Unitize()) directions[i] = Vector3d.Zero; // use alternative method for offset direction
      }

      // Adjust directions for vectors that were zero before

      for (int i = 0; i < count; i++)
      {
        if (!directions[i].IsZero) continue; // Not a target for adjustment

        Vector3d dir0 = Vector3d.Zero, dir1 = Vector3d.Zero;
        Point3d pt0 = origins[i], pt1 = origins[i];

        int affected0 = CpIndex(curve, i);
        for (int j = 0; j < curve.Points.Count; j++)
        {
          affected0 = CpIndex(curve, affected0 - 1);
          if (affected0 < 0) break;
          if (directions[affected0].IsZero) continue;
          dir0 = directions[affected0];
          pt0 = origins[affected0];
          break;
        }
        int affected1 = CpIndex(curve, i);
        for (int j = 0; j < curve.Points.Count; j++)
        {
          affected1 = CpIndex(curve, affected1 + 1);
          if (affected1 < 0) break;
          if (directions[affected1].IsZero) continue;
          dir1 = directions[affected1];
          pt1 = origins[affected1];
          break;
        }

        if (dir0.IsZero && dir1.IsZero)
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve cannot be offset");
          return false;
        }

        if (dir0.IsZero)
        {
          directions[i] = dir1;
          continue;
        }
        if (dir1.IsZero)
        {
          directions[i] = dir0;
          continue;
        }

        Line line = new Line(pt0, pt1);
        double t = line.ClosestParameter(origins[i]);
        directions[i] = dir0 + t * (dir1 - dir0);
      }

      // Adjust control-points
      for (int i = 0; i < curve.Points.Count; i++)
      {
        ControlPoint cp = curve.Points[i];
        cp.Location += directions[i] * distance;
        curve.Points[i] = cp;
      }
      return true;
    }

    /// <summary>
    /// Gives the canonical index for a control point, or -1 where an open curve ends. Index -1 and
    /// count wrap around on closed curves. On a periodic curve the last Degree points duplicate the
    /// first ones; with count 7 and degree 3, indices 4, 5 and 6 map to 0, 1 and 2.
    /// </summary>
    private static int CpIndex(NurbsCurve curve, int index)
    {
      int count = curve.Points.Count;

      // Check bounds
      if (index < -1) return -1;
      if (index > count) return -1;

      if (index == -1)
      {
        if (!curve.IsClosed) return -1;
        if (!curve.IsPeriodic) return count - 2;
        return count - (curve.Degree + 1);
      }

      if (index == count)
      {
        if (!curve.IsClosed) return -1;
        if (!curve.IsPeriodic) return 1;
        return curve.Degree;
      }

      // Normal index

      if (curve.IsPeriodic && index >= count - curve.Degree) return curve.Degree - (count - index);

      return index;
    }

    private static Point3d PrevControlPoint(NurbsCurve curve, int index)
    {
      return curve.Points[PrevControlPointIndex(curve, index)].Location;
    }

    /// <summary>
    /// On a closed non-periodic curve the last point repeats the first, so the point before 0 is
    /// count - 2; on a periodic curve with count 7 and degree 3 it is 3, the last point that is not
    /// a wrapped duplicate.
    /// </summary>
    private static int PrevControlPointIndex(NurbsCurve curve, int index)
    {
      if (index > 0) return index - 1;

      // Stay on first point
      if (!curve.IsClosed) return 0;

      if (!curve.IsPeriodic) return curve.Points.Count - 2;

      return curve.Points.Count - (curve.Degree + 1);
    }

    private static Point3d NextControlPoint(NurbsCurve curve, int index)
    {
      return curve.Points[NextControlPointIndex(curve, index)].Location;
    }

    /// <summary>
    /// The mirror of PrevControlPointIndex: after the last point comes index 1 on a closed
    /// non-periodic curve and index Degree on a periodic one, skipping the duplicated start.
    /// </summary>
    private static int NextControlPointIndex(NurbsCurve curve, int index)
    {
      int count = curve.Points.Count;

      if (index < count - 1) return index + 1;

      // Stay on last point
      if (!curve.IsClosed) return count - 1;

      if (!curve.IsPeriodic) return 1;

      return curve.Degree;
    }

    /// <summary>
    /// Samples c0's domain at SpanCount * 50 + 1 evenly spaced parameters and evaluates both curves
    /// at those same parameters. It returns the largest amount by which their distance exceeds
    /// |target|, with its parameter in the out value. When no sample exceeds it, it returns 0 and
    /// the parameter stays 0.
    /// </summary>
    private static double MeasureDeviation(Curve c0, Curve c1, double target, out double parameter)
    {
      parameter = 0;
      double diff_min = 0.0;
      Interval domain = c0.Domain;
      int count = c0.SpanCount * 50;
      for (int i = 0; i <= count; i++)
      {
        double t = i / (double)count;
        t = domain.ParameterAt(t);
        Point3d pt0 = c0.PointAt(t);
        Point3d pt1 = c1.PointAt(t);
        double diff = pt0.DistanceTo(pt1) - Math.Abs(target);
        // The negated comparison also rejects a NaN distance, not only values that are not larger.
        if (!(diff > diff_min)) continue; // Not a match

        parameter = t;
        diff_min = diff;
      }

      return diff_min; // Return deviation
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
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{C6FE61E7-25E2-4333-9172-F4E2A123FCFE}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.CurveOffsetLoose_24x24;
      }
    }
    #endregion
  }
}
