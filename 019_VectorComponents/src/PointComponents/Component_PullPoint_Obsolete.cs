/*
 * An earlier form of the point pull, hidden from the toolbar, where the closest-only choice is a
 * boolean input rather than a menu setting. SolveInstance reads the point, the flag and the
 * geometry list, in that order. It calls its own static ClosestPoint for each item. It outputs
 * either the nearest pull or one pull per item, and the outputs are registered with item access.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace VectorComponents.PointComponents
{
  public class Component_PullPoint_OBSOLETE : GH_Component
  {
    public Component_PullPoint_OBSOLETE()
      : base("Pull Point", "Pull", "Pull a point to a variety of geometry.", "Vector", "Point")
    {
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point to search from", GH_ParamAccess.item);
      pManager.AddGeometryParameter("Geometry", "G", "Geometry that pulls", GH_ParamAccess.list);
      // Defaults to true, so an unconnected input gives closest-only results.
      pManager.AddBooleanParameter("Closest", "C", "Only return the closest pull", GH_ParamAccess.item, true);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Closest Point", "P", "Point on [G] closest to [P]", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance between [P] and its projection onto [G]", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var pt = Point3d.Unset;
      // The false here is overwritten whenever GetData succeeds; if the read fails, the method
      // returns first.
      bool closestonly = false;
      List<IGH_GeometricGoo> geoms = new List<IGH_GeometricGoo>();
      if (!DA.GetData(0, ref pt)) return;
      // Read before the geometry list. Failure of any read ends the solve with no output.
      if (!DA.GetData(2, ref closestonly)) return;
      if (!DA.GetDataList(1, geoms)) return;
      if (!pt.IsValid) return;
      if (geoms.Count == 0) return;

      if (closestonly)
      {
        // double.MaxValue marks that nothing valid has been found yet. The strict comparison keeps
        // the first of several equal distances.
        double dist = double.MaxValue;
        var cpt = Point3d.Unset;
        foreach (var g in geoms)
        {
          // Explicit null skip; ClosestPoint would also return Unset for a null item.
          if (g == null) continue;
          var testpt = ClosestPoint(pt, g);
          if (!testpt.IsValid) continue;
          double testd = pt.DistanceTo(testpt);
          if (testd < dist)
          {
            dist = testd;
            cpt = testpt;
          }
        }
        if (dist == double.MaxValue)
        {
          DA.SetData(0, null);
          DA.SetData(1, null);
        }
        else
        {
          DA.SetData(0, cpt);
          DA.SetData(1, dist);
        }
      }
      else
      {
        // Parallel lists aligned with the geometry input. Items that fail keep their place as
        // null.
        var cpts = new List<GH_Point>();
        var dists = new List<GH_Number>();
        foreach (var g in geoms)
        {
          if (g == null)
          {
            cpts.Add(null);
            dists.Add(null);
            continue;
          }
          var cpt = ClosestPoint(pt, g);
          if (!cpt.IsValid)
          {
            cpts.Add(null);
            dists.Add(null);
            continue;
          }
          double d = pt.DistanceTo(cpt);
          cpts.Add(new GH_Point(cpt));
          dists.Add(new GH_Number(d));
        }
        DA.SetDataList(0, cpts);
        DA.SetDataList(1, dists);
      }
    }

    #region utilities
    /// <summary>
    /// Returns the closest point on the matched geometry, or Point3d.Unset for null or invalid goo.
    /// Points, planes, lines, arcs, circles, curves, surfaces, breps and meshes are matched, and
    /// any goo type not listed returns Unset. A point goo returns itself regardless of pt.
    /// </summary>
    public static Point3d ClosestPoint(Point3d pt, IGH_GeometricGoo geo)
    {
      if (geo == null) return Point3d.Unset;
      if (!geo.IsValid) return Point3d.Unset;

      if (geo is GH_Point)
      {
        var geom = geo as GH_Point;
        return geom.Value;
      }
      if (geo is GH_Plane)
      {
        var geom = geo as GH_Plane;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Line)
      {
        var geom = geo as GH_Line;
        // true clamps the result to the segment between the line's endpoints.
        return geom.Value.ClosestPoint(pt, true);
      }
      if (geo is GH_Arc)
      {
        var geom = geo as GH_Arc;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Circle)
      {
        var geom = geo as GH_Circle;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Curve)
      {
        var geom = geo as GH_Curve;
        double t = 0.0;
        // The parameter from ClosestPoint is evaluated with PointAt to get the location.
        geom.Value.ClosestPoint(pt, out t);
        return geom.Value.PointAt(t);
      }
      if (geo is GH_Surface)
      {
        var geom = geo as GH_Surface;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Brep)
      {
        var geom = geo as GH_Brep;
        return geom.Value.ClosestPoint(pt);
      }
      if (geo is GH_Mesh)
      {
        var geom = geo as GH_Mesh;
        return geom.Value.ClosestPoint(pt);
      }

      return Point3d.Unset;
    }
    #endregion
    #region info
    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps the component off the toolbar, while documents that hold it can
      // still load it through its Guid.
      get { return GH_Exposure.hidden; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.GenericClosestPoint_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{CF3A0865-4882-46bd-91A1-D512ACF95BE4}"); }
    }
    #endregion
  }
}
