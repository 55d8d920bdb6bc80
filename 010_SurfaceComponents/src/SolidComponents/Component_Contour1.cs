/*
 * Cuts a Brep or mesh into parallel contours spaced a fixed distance apart along a normal
 * direction. SolveInstance checks the inputs and flips a negative distance into a reversed
 * direction. It steps a plane backwards from the start point until the plane lies wholly below the
 * shape's bounding box, then walks forward one distance at a time until a plane lies wholly above
 * it. Each plane is cut through Contour and its curves go into one branch. IsSectionPlane
 * classifies each plane against the box corners, and the walks depend on its answers. Leading
 * empty sections are skipped, and empty branches at the end are pruned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace SurfaceComponents.SolidComponents
{
  public partial class Component_Contour1 : GH_Component
  {
    public Component_Contour1() : base("Contour", "Contour", "Create a set of Brep or Mesh contours", "Intersect", "Mathematical") { }


    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Contour_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{3B112FB6-3EBA-42d2-BA75-0F903C18FAAB}"); }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Shape", "S", "Brep or Mesh to contour", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Contour start point", GH_ParamAccess.item, Point3d.Origin);
      pManager.AddVectorParameter("Direction", "N", "Contour normal direction", GH_ParamAccess.item, Vector3d.ZAxis);
      pManager.AddNumberParameter("Distance", "D", "Distance between contours", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Contours", "C", "Resulting contours (grouped by section)", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo geo = null;
      Point3d point = Point3d.Unset;
      Vector3d direction = Vector3d.Unset;
      double distance = Double.NaN;

      if (!DA.GetData(0, ref geo)) return;
      if (!DA.GetData(1, ref point)) return;
      if (!DA.GetData(2, ref direction)) return;
      if (!DA.GetData(3, ref distance)) return;
      if (!point.IsValid) return;
      if (!direction.IsValid) return;
      if (!RhinoMath.IsValidDouble(distance)) return;
      // A near-zero normal cannot be unitized into a usable plane normal, so it is rejected before
      // any planes are built.
      if (direction.IsTiny())
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Normal direction vector cannot be zero-length");
        return;
      }
      // A spacing below the absolute tolerance is rejected. Both walks advance one distance per
      // step, so a near-zero step would take an enormous number of iterations to cross the box.
      if (Math.Abs(distance) < GH_Component.DocumentTolerance())
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Contour distance must be larger than the document absolute tolerance");
        return;
      }
      // A negative spacing is turned into a positive one along the reversed normal. For example, D
      // = -2 with N = +Z becomes D = 2 with N = -Z, which gives the same set of planes.
      if (distance < 0.0)
      {
        distance = Math.Abs(distance);
        direction.Reverse();
      }
      direction.Unitize();
      BoundingBox boundingbox = geo.Boundingbox;

      GH_Structure<GH_Curve> tree_out = new GH_Structure<GH_Curve>();
      // The base path is the target path with the iteration index appended and its first element
      // culled. This gives each solve iteration its own base path, and section numbers are
      // appended under it.
      GH_Path path_out = DA.ParameterTargetPath(0);
      path_out = path_out.AppendElement(DA.Iteration);
      path_out = path_out.CullFirstElement();

      //Step the start plane back until it lies below the bounding box
      Plane section_plane = new Plane(point, direction);
      // At i = 0 and i = 1 the same start plane is tested, so the plane at step k is tested on
      // pass k + 1. The loop ends on the first plane that IsSectionPlane reports as TooLow, and
      // that plane becomes the new start.
      for (int i = 0; i <= int.MaxValue; i++)
        if (IsSectionPlane(section_plane, boundingbox) == PlaneSection.TooLow)
          break;
        else
          section_plane = new Plane(point - i * distance * direction, direction);
      point = section_plane.Origin;

      bool have_intersection = false;
      int j = -1;
      // Example: a box spanning z 0 to 10 with start point at the origin, N = +Z and D = 3. The
      // plane at z 0 already counts as TooLow, since its corner distances are 0 and 10. Planes are
      // then cut at z 0, 3, 6 and 9, and z 12 is TooHigh and ends the walk.
      for (int i = 0; i <= int.MaxValue; i++)
      {
        Plane plane_cur = new Plane(point + i * distance * direction, direction);
        if (IsSectionPlane(plane_cur, boundingbox) == PlaneSection.TooHigh)
          break;

        List<GH_Curve> section = Contour(geo, plane_cur);
        if (section == null)
          section = new List<GH_Curve>();

        // Empty sections before the first hit are skipped without using a branch index, so branch
        // 0 is always the first plane that produced curves.
        if (section.Count == 0 && !have_intersection)
          continue;

        ++j;
        tree_out.AppendRange(section, path_out.AppendElement(j));
        have_intersection = true;
      }

      //Remove empty branches at the end
      for (int i = tree_out.PathCount - 1; i >= 0; --i)
      {
        // The walk goes backward from the last path and stops at the first branch that has curves.
        // Only empty branches at the end are removed; empty sections between hits keep their
        // branches, so branch numbers stay evenly spaced.
        if (tree_out.Branches[i] == null)
          tree_out.RemovePath(tree_out.Path(i));
        else if (tree_out.Branches[i].Count == 0)
          tree_out.RemovePath(tree_out.Path(i));
        else
          break;
      }

      DA.SetDataTree(0, tree_out);
    }

    /// <summary>
    /// The intersection tolerance comes from the active Rhino document's model tolerance, not from
    /// the component's document tolerance used elsewhere in this file.
    /// </summary>
    private static List<GH_Curve> Contour(Brep brep, Plane plane)
    {
      Curve[] pCurves;
      Point3d[] pPoints;
      Rhino.Geometry.Intersect.Intersection.BrepPlane(brep, plane, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, out pCurves, out pPoints);
      // A null curve array is passed back as null, which the callers treat as an empty section.
      if (pCurves == null)
        return null;

      // Fragments from separate Brep faces are joined, so one section of a single closed loop
      // comes back as one curve where the joins succeed.
      pCurves = Curve.JoinCurves(pCurves);
      List<GH_Curve> curves = new List<GH_Curve>();
      foreach (Curve curve in pCurves)
        curves.Add(new GH_Curve(curve));
      return curves;
    }

    /// <summary>
    /// Each polyline from MeshPlane is wrapped as a PolylineCurve, one curve per polyline. A null
    /// result is passed through unchanged.
    /// </summary>
    private static List<GH_Curve> Contour(Mesh mesh, Plane plane)
    {
      Polyline[] pline = Rhino.Geometry.Intersect.Intersection.MeshPlane(mesh, plane);
      if (pline == null)
        return null;

      List<GH_Curve> lcrv = new List<GH_Curve>();
      for (int i = 0; i <= pline.Length - 1; i++)
        lcrv.Add(new GH_Curve(new PolylineCurve(pline[i])));
      return lcrv;
    }

    /// <summary>
    /// Each of the eight box corners is classified by its signed distance to the plane. Corners
    /// exactly on the plane count toward neither side.
    /// </summary>
    public static PlaneSection IsSectionPlane(Plane plane, BoundingBox box)
    {
      bool HasPositive = false;
      bool HasNegative = false;

      foreach (var corner in box.GetCorners())
      {
        double t = plane.DistanceTo(corner);
        if (t < 0)
          HasNegative = true;
        else if (t > 0)
          HasPositive = true;
      }

      // If all corners are on the negative side, the plane is above the box (TooHigh). If all are
      // on the positive side, it is below the box (TooLow). Mixed sides, or all corners on the
      // plane, count as Valid.
      if (HasNegative)
      {
        if (HasPositive)
          return PlaneSection.Valid;
        else
          return PlaneSection.TooHigh;
      }
      else
      {
        if (HasPositive)
          return PlaneSection.TooLow;
        else
          return PlaneSection.Valid;
      }
    }
  }
}
