/*
 * Fits a circle to a list of points. It computes a best-fit plane and a best-fit sphere, then
 * takes the circle where they intersect. It then reports that circle's radius and the largest
 * distance from any kept point to it. Null and invalid points are dropped before fitting. Each of
 * the three fitting steps ends the solve with an error message if it fails.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_CircleFitPoints : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CircleFitPoints class.
    /// </summary>
    public Component_CircleFitPoints()
      : base("Circle Fit", "FCircle",
          "Fit a circle to a collection of points.",
          "Curve", "Primitive")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to fit", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCircleParameter("Circle", "C", "Resulting circle", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Circle radius", GH_ParamAccess.item);
      pManager.AddNumberParameter("Deviation", "D", "Maximum distance between circle and points", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Point> points = new List<GH_Point>();
      if (!DA.GetDataList(0, points))
      {
        return;
      }

      // The capacity equals the input count, but skipped entries can leave the list shorter.
      Point3dList pts = new Point3dList(points.Count);
      foreach (GH_Point pt in points)
      {
        // Empty items in the input list arrive as null and are skipped.
        if (pt == null)
        {
          continue;
        }

        if (pt.IsValid)
        {
          pts.Add(pt.Value);
        }
      }

      Plane plane;
      // Only an outright failure stops the solve; any other PlaneFitResult is accepted.
      if (Plane.FitPlaneToPoints(pts, out plane) == PlaneFitResult.Failure)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Points could not be aggregated");
        return;
      }

      // The sphere's center need not lie on the plane. The intersection circle is centred on the
      // projection of that center onto the plane. For example, a sphere of radius 5 whose center
      // is 3 from the plane gives a circle of radius 4.
      Sphere sp = Sphere.FitSphereToPoints(pts);
      if (!sp.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Circle could not be fitted");
        return;
      }

      Circle circle;
      // Any result other than a full circle is treated as failure, such as a plane that misses or
      // only touches the sphere.
      if (Intersection.PlaneSphere(plane, sp, out circle) != PlaneSphereIntersection.Circle)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Circle could not be solved");
        return;
      }

      DA.SetData(0, circle);
      DA.SetData(1, circle.Radius);

      // The deviation is the largest distance from a kept point to its closest point on the
      // circle. For example, points 0.2 and 0.5 off the circle give 0.5.
      double maxdist = 0;
      foreach (Point3d p in pts)
      {
        maxdist = Math.Max(maxdist, circle.ClosestPoint(p).DistanceTo(p));
      }
      DA.SetData(2, maxdist);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{BE52336F-A2E1-43b1-B5F5-178BA489508A}"); }
    }

    /// <summary>
    /// Returns an image that represents the desired functionality of this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.FitCircleToPoints_24x24; }
    }
  }
}
