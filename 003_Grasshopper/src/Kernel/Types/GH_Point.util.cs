/*
 * Helpers that fit a plane to GH_Point values and move points onto or into a plane's coordinates.
 * The three point-moving methods throw on an invalid plane. Null input points are dropped, or kept
 * as null entries when include_nulls is set, so the output indices can line up with the input.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Rhino.Collections;
using Rhino.Geometry;
using Rhino;

namespace Grasshopper.Kernel.Types
{
  public sealed class GH_PointUtil
  {
    private GH_PointUtil() { }
    public static Plane FitPlaneThroughPoints(IEnumerable<GH_Point> pts)
    {
      Point3dList pts3d = new Point3dList();
      foreach (GH_Point pt in pts)
      {
        // Null or invalid points are skipped. If no point is left, the result is Plane.Unset.
        if (pt == null || !pt.IsValid) { continue; }
        pts3d.Add(pt.Value);
      }
      if (pts3d.Count() == 0) { return Plane.Unset; }

      Plane plane;
      var result = Plane.FitPlaneToPoints(pts3d, out plane);
      switch (result)
      {
        case PlaneFitResult.Success:
        // An inconclusive fit is accepted. Only an outright failure gives Plane.Unset.
        case PlaneFitResult.Inconclusive:
          break;
        case PlaneFitResult.Failure:
          return Plane.Unset;
      }

      // Test for standard planes.
      var parallel_tol = RhinoMath.DegreesToRadians(0.1);
      // A normal within 0.1 degree of a world axis is replaced by that axis. The plane is rebuilt
      // from origin and normal, so the fitted X and Y axes are not kept.
      if (plane.ZAxis.IsParallelTo(new Vector3d(0.0, 0.0, 1.0), parallel_tol) != 0)
      { plane = new Plane(plane.Origin, new Vector3d(0.0, 0.0, 1.0)); }
      else if (plane.ZAxis.IsParallelTo(new Vector3d(0.0, 1.0, 0.0), parallel_tol) != 0)
      { plane = new Plane(plane.Origin, new Vector3d(0.0, 1.0, 0.0)); }
      else if (plane.ZAxis.IsParallelTo(new Vector3d(1.0, 0.0, 0.0), parallel_tol) != 0)
      { plane = new Plane(plane.Origin, new Vector3d(1.0, 0.0, 0.0)); }

      // Relax origo.
      int origin_x = Convert.ToInt32(plane.Origin.X);
      int origin_y = Convert.ToInt32(plane.Origin.Y);
      int origin_z = Convert.ToInt32(plane.Origin.Z);
      // The origin is compared with its nearest integers, but the else-if chain snaps at most one
      // coordinate. For example, an origin of (3.00000000000001, 2.5, 7.0) gets X set to 3, and Z,
      // although exact, is not checked.
      if (Math.Abs(plane.Origin.X - origin_x) < 1e-10)
      { plane.OriginX = origin_x; }
      else if (Math.Abs(plane.Origin.Y - origin_y) < 1e-10)
      { plane.OriginY = origin_y; }
      else if (Math.Abs(plane.Origin.Z - origin_z) < 1e-10)
      { plane.OriginZ = origin_z; }

      return plane;
    }
    public static List<GH_Point> PullPointsToPlane(IEnumerable<GH_Point> pts, Plane plane, bool include_nulls)
    {
      if (!plane.IsValid) { throw new ArgumentNullException("plane"); }

      List<GH_Point> projected_pts = new List<GH_Point>();
      foreach (GH_Point pt in pts)
      {
        if (pt == null)
        {
          if (include_nulls) { projected_pts.Add(null); }
          continue;
        }

        // The closest point on the plane keeps world coordinates.
        projected_pts.Add(new GH_Point(plane.ClosestPoint(pt.Value)));
      }

      return projected_pts;
    }
    public static List<GH_Point> ProjectPointsToPlane(IEnumerable<GH_Point> pts, Plane plane, bool include_nulls)
    {
      if (!plane.IsValid) { throw new ArgumentNullException("plane"); }

      List<GH_Point> projected_pts = new List<GH_Point>();
      double x = 0.0, y = 0.0;
      foreach (GH_Point pt in pts)
      {
        if (pt == null)
        {
          if (include_nulls) { projected_pts.Add(null); }
          continue;
        }

        // The point's plane parameters become X and Y, with Z set to 0. The result is the point in
        // the plane's own 2D coordinates, placed on world XY.
        plane.ClosestParameter(pt.Value, out x, out y);
        projected_pts.Add(new GH_Point(new Point3d(x, y, 0.0)));
      }

      return projected_pts;
    }
    public static List<GH_Point> RemapPointsToPlane(IEnumerable<GH_Point> pts, Plane plane, bool include_nulls)
    {
      if (!plane.IsValid) { throw new ArgumentNullException("plane"); }

      // One change-of-basis transform is built and applied to every point. Unlike
      // ProjectPointsToPlane, no coordinate is forced to zero.
      Transform xform = Transform.ChangeBasis(Plane.WorldXY, plane);
      List<GH_Point> remapped_pts = new List<GH_Point>();
      foreach (GH_Point pt in pts)
      {
        if (pt == null)
        {
          if (include_nulls) { remapped_pts.Add(null); }
          continue;
        }

        Point3d p = pt.Value;
        p.Transform(xform);
        remapped_pts.Add(new GH_Point(p));
      }

      return remapped_pts;
    }
  }
}
