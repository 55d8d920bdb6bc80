using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Helpers that bring points into the coordinate system of a plane so the 2D (and tree) solvers
  /// can work on them, and give the transforms back out.
  /// </summary>
  public static class TwoDUtil
  {
    /// <summary>
    /// The reason the last failed call returned false.
    /// </summary>
    public static string LastError { get; private set; }

    /// <summary>
    /// Expresses the points in the plane's coordinates (z is the height above it). An invalid plane
    /// is replaced by the plane that fits the points best. toPlane maps world coordinates to plane
    /// coordinates, fromPlane maps them back. Node i stands for point i (tag i); a null point gives
    /// a null node.
    /// </summary>
    public static bool MapPointsToPlane(IEnumerable<GH_Point> points, ref Rhino.Geometry.Plane plane, ref Transform toPlane, ref Transform fromPlane, ref Node2List nodes)
    {
      List<Point3d?> pts = ToPoints(points);
      if (!MapPoints(pts, ref plane, ref toPlane, ref fromPlane)) return false;
      nodes = new Node2List();
      foreach (Point3d? pt in pts)
        nodes.Append(MapNode2(pt, toPlane, nodes.Count));
      return true;
    }
    public static bool MapPointsToPlane(IEnumerable<Point3d> points, ref Rhino.Geometry.Plane plane, ref Transform toPlane, ref Transform fromPlane, ref Node2List nodes)
    {
      List<Point3d?> pts = ToPoints(points);
      if (!MapPoints(pts, ref plane, ref toPlane, ref fromPlane)) return false;
      nodes = new Node2List();
      foreach (Point3d? pt in pts)
        nodes.Append(MapNode2(pt, toPlane, nodes.Count));
      return true;
    }
    public static bool MapPointsToPlane(IEnumerable<GH_Point> points, ref Rhino.Geometry.Plane plane, ref Transform toPlane, ref Transform fromPlane, ref Node3List nodes)
    {
      List<Point3d?> pts = ToPoints(points);
      if (!MapPoints(pts, ref plane, ref toPlane, ref fromPlane)) return false;
      nodes = new Node3List();
      foreach (Point3d? pt in pts)
      {
        if (pt == null) { nodes.Append(null); continue; }
        Point3d local = pt.Value;
        local.Transform(toPlane);
        nodes.Append(new Node3(local.X, local.Y, local.Z, nodes.Count));
      }
      return true;
    }

    private static List<Point3d?> ToPoints(IEnumerable<GH_Point> points)
    {
      List<Point3d?> pts = new List<Point3d?>();
      if (points != null)
        foreach (GH_Point pt in points)
          pts.Add(pt == null || !pt.IsValid ? null : pt.Value);
      return pts;
    }
    private static List<Point3d?> ToPoints(IEnumerable<Point3d> points)
    {
      List<Point3d?> pts = new List<Point3d?>();
      if (points != null)
        foreach (Point3d pt in points)
          pts.Add(pt.IsValid ? pt : null);
      return pts;
    }
    private static Node2 MapNode2(Point3d? pt, Transform toPlane, int index)
    {
      if (pt == null) return null;
      Point3d local = pt.Value;
      local.Transform(toPlane);
      return new Node2(local.X, local.Y, index);
    }
    private static bool MapPoints(List<Point3d?> pts, ref Rhino.Geometry.Plane plane, ref Transform toPlane, ref Transform fromPlane)
    {
      List<Point3d> valid = new List<Point3d>();
      foreach (Point3d? pt in pts)
        if (pt != null) valid.Add(pt.Value);
      if (valid.Count == 0)
      {
        LastError = "No valid points were supplied";
        return false;
      }

      if (!plane.IsValid)
      {
        Rhino.Geometry.Plane fit;
        if (Rhino.Geometry.Plane.FitPlaneToPoints(valid, out fit) != PlaneFitResult.Success || !fit.IsValid)
        {
          LastError = "A plane could not be fitted through the points";
          return false;
        }
        plane = fit;
      }

      toPlane = Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, plane);
      fromPlane = Transform.ChangeBasis(plane, Rhino.Geometry.Plane.WorldXY);
      return true;
    }
  }
}
