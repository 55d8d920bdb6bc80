/*
 * Finds the two lines from a point to their tangent points on a circle. SolveTangents builds both
 * lines for a same-radius circle on WorldXY with the point at (d, 0, 0), maps them into the
 * circle's plane, then turns them about the centre by the point's angle. A point on or inside the
 * circle gives a warning and no output.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino;

using CurveComponents.Properties;

namespace CurveComponents
{
  public class Component_TangentLines : GH_Component
  {
    public Component_TangentLines()
      : base("Tangent Lines", "Tan",
          "Create tangent lines between a point and a circle",
          "Curve", "Primitive")
    {
    }

    #region Input and output
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point for tangent lines", GH_ParamAccess.item);
      pManager.AddCircleParameter("Circle", "C", "Base circle", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Tangent 1", "T1", "Primary tangent", GH_ParamAccess.item);
      pManager.AddLineParameter("Tangent 2", "T2", "Secondary tangent", GH_ParamAccess.item);
    }
    #endregion

    #region Main calculation

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d pt = Point3d.Unset;
      Circle c = Circle.Unset;

      if (!DA.GetData(0, ref pt)) return;
      if (!DA.GetData(1, ref c)) return;

      if (!pt.IsValid) return;
      if (!c.IsValid) return;

      if (Math.Abs(c.Plane.DistanceTo(pt)) > 0.0001)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Point must be co-planar with circle");
        return;
      }

      Line tan0, tan1;
      string failure;
      if (SolveTangents(pt, c, out tan0, out tan1, out failure))
      {
        DA.SetData(0, tan0);
        DA.SetData(1, tan1);
      } else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, failure);
      }

    }
    #endregion

    #region Help functions
    /// <summary>
    /// Supplied point must be in WorldXY coordinates
    /// </summary>
    public static bool SolveTangents(Point3d point, Circle circle, out Line tan0, out Line tan1, out string failure)
    {
      tan0 = Line.Unset;
      tan1 = Line.Unset;
      failure = null;

      double r = circle.Radius;
      double d = point.DistanceTo(circle.Center);

      // At d = r both tangent points would be the point itself, so that case fails too.
      if (d <= r)
      {
        failure = "Circle contains point, no tangents are possible";
        return false;
      }

      Circle c = new Circle(Plane.WorldXY, r);
      Point3d P0 = new Point3d(d, 0, 0);
      // The radius to a tangent point is perpendicular to the tangent line, giving a right
      // triangle with hypotenuse d, so the angle at the centre has cosine r/d. Example: r=1, d=2
      // gives theta=60° and tangent points (0.5, ±0.866).
      double cosTheta = r / d;

      if      (cosTheta <= -1d) cosTheta = -1d;
      else if (cosTheta >=  1d) cosTheta =  1d;

      double theta = Math.Acos(cosTheta);
      tan0.From = P0;
      tan0.To = c.PointAt(theta);
      tan1.From = P0;
      tan1.To = c.PointAt(-theta);

      Transform xform;
      // Skipped when the circle already lies on WorldXY, where the change of basis would do
      // nothing.
      if (circle.Plane != Plane.WorldXY)
      {
        xform = Transform.ChangeBasis(circle.Plane, Plane.WorldXY);
        tan0.Transform(xform);
        tan1.Transform(xform);
      }

      double u, v;
      // u and v are the point's coordinates along the circle plane's X and Y axes, so Atan2 gives
      // its angle from the X axis, where P0 now sits.
      circle.Plane.ClosestParameter(point, out u, out v);
      // At the plane origin no angle is defined, so the lines are returned unrotated.
      if (u == 0 && v == 0) return true;

      double angle = Math.Atan2(v, u);
      xform = Transform.Rotation(angle, circle.Normal, circle.Center);
      tan0.Transform(xform);
      tan1.Transform(xform);

      return true;
    }
    #endregion
    public override GH_Exposure Exposure
    {
      // primary | obscure places the component in the first group of the Primitive panel, visible
      // only in its dropdown.
      get { return GH_Exposure.primary | GH_Exposure.obscure;   }
    }


    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.CirclePointTan_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{EA0F0996-AF7A-481d-8099-09C041E6C2D5}"); }
    }
  }
}
