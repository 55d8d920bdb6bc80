/*
 * Builds a closed planar region from a base plane and a list of bounding planes. Each bounding
 * plane is intersected with the base plane to get a line. The lines are expressed in the base
 * plane's own u,v coordinates and used to slice a starting Voronoi cell centred on the plane
 * origin. The cut outline is then mapped back into world space on the base plane. The starting
 * cell grows with the distance of the lines' mutual crossings from the origin, so the cell's own
 * edge never becomes part of the region.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Voronoi;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Rhino.Geometry.Intersect;

namespace VectorComponents.PlaneComponents
{
  public class Component_PlaneSliceRegion : GH_Component
  {

    public Component_PlaneSliceRegion()
      : base("Plane Region", "PlReg", "Create a bounded region from intersecting planes.", "Intersect", "Mathematical")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // When nothing is connected the region plane falls back to WorldXY.
      pManager.AddPlaneParameter("Plane", "P", "Region plane and origin", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
      pManager.AddPlaneParameter("Bounds", "B", "Region bounding planes", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Region", "R", "Bounded region", GH_ParamAccess.item);
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.obscure;
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.PlaneRegion_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{80E3614A-25AE-43E7-BB0A-760E68ADE864}"); }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var plane = Rhino.Geometry.Plane.Unset;
      var intersectPlanes = new List<Rhino.Geometry.Plane>();

      if (!DA.GetData(0, ref plane))
      {
        return;
      }
      if (!DA.GetDataList(1, intersectPlanes))
      {
        return;
      }
      if (!plane.IsValid)
      {
        return;
      }

      var intersectLines = new List<Line>();
      // Invalid bounding planes and planes parallel to the region plane yield no line and are
      // skipped silently, so the count checked later is of usable lines, not of inputs.
      foreach (var p in intersectPlanes)
      {
        if (!p.IsValid)
        {
          continue;
        }
        
        var l = new Line();
        if (!Intersection.PlanePlane(plane, p, out l))
        {
          continue;
        }
        intersectLines.Add(l);
      }

      // Generate an bounding plane from intersections between the
      // insection planes themselves. We'll make this too big so we
      // don't have to worry about clipping our own bounds.
      var pointCount = 10.0;
      var intersections = new List<Point3d>();
      // Each unordered pair of lines is tested once (j starts after i), so n lines give n(n-1)/2
      // pairs, e.g. three pairs for three lines.
      for (var i = 0; i <= intersectLines.Count - 2; i++)
      {
        for (var j = i + 1; j <= intersectLines.Count - 1; j++)
        {
          var t0 = 0.0;
          var t1 = 0.0;
          Intersection.LineLine(intersectLines[i], intersectLines[j], out t0, out t1);
          var a = intersectLines[i];
          var pointA = a.PointAt(t0);
          var pointB = intersectLines[j].PointAt(t1);
          // The midpoint of the two closest points is taken as the crossing; for lines lying in
          // the same plane both points coincide.
          var pointC = 0.5 * (pointA + pointB);
          var distTest = plane.Origin.DistanceTo(pointC);
          // Near-parallel pairs have closest points extremely far away, and distances above 1e10
          // are ignored so they cannot inflate the cell size.
          if (distTest > 1e10)
            continue;
          // pointCount starts at 10 and only grows, e.g. crossings at distances 4 and 25 from the
          // origin leave it at 25.
          pointCount = Math.Max(pointCount, distTest);
          intersections.Add(pointC);
        }
      }

      // Fewer than three lines cannot enclose an area; the pair loop above simply does nothing for
      // zero or one line.
      if (intersectLines.Count < 3)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "At least 3 valid intersections are needed to create a planar region");
        return;
      }

      // Construct Voronoi cell on finite plane.
      var lines2 = new List<Line2>();
      foreach (var line in intersectLines)
      {
        var u0 = 0.0;
        var u1 = 0.0;
        var v0 = 0.0;
        var v1 = 0.0;
        // ClosestParameter gives coordinates along the plane's X and Y axes measured from its
        // origin, e.g. Origin + 3·XAxis maps to (3, 0), so the 2D lines live in the plane's local
        // frame.
        plane.ClosestParameter(line.From, out u0, out v0);
        plane.ClosestParameter(line.To, out u1, out v1);
        lines2.Add(new Line2(u0, v0, u1, v1));
      }

      // The start cell is centred on the local origin with size pointCount, so it reaches past
      // every finite crossing found above; each Slice call then trims it by one line.
      var cell2 = new Cell2(new Node2(0.0, 0.0), pointCount);
      foreach (var line in lines2)
      {
        cell2.Slice(line);
      }

      var poly = cell2.ToPolyline();
      if (poly == null)
      {
        return;
      }
      // A closed triangle already needs four points (three corners plus the repeated start), so
      // anything shorter produces no output.
      if (poly.Count < 4)
      {
        return;
      }
      // Map from world XY onto the region plane
      poly.Transform(Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane));
      DA.SetData(0, poly);
    }

  }
}
