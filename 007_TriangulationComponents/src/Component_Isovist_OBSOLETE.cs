/*
 * Builds the same ray fan as the current isovist component: count rays spread evenly around the
 * plane origin, each radius long. Here the obstacles are curves only, nulls are removed first, and
 * each ray is intersected inline with Rhino's curve/curve intersection. The third output gives a
 * hit flag per ray instead of an obstacle index. Each ray is shortened at every hit, so later
 * curves are tested only against the remaining segment. The hidden exposure keeps the component
 * off the toolbar while existing definitions can still resolve it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace TriangulationComponents
{
  [Obsolete]
  public class Component_Isovist_OBSOLETE : GH_Component
  {
    #region fields and properties
    protected override Bitmap Icon
    {
      get
      {
        return Resources.Isovist_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{C08AC8F7-CF90-4cdb-9862-2BA66B8408EF}");
      }
    }
    #endregion

    #region constructor
    public Component_Isovist_OBSOLETE()
      : base("IsoVist", "IVist",
          "Compute an isovist sampling at a location",
          "Intersect", "Mathematical")
    {
    }
    #endregion

    #region GH inputs
    protected override void RegisterInputParams(GH_InputParamManager pManager) 
    {
      pManager.AddPlaneParameter("Plane", "P", "Sampling plane and origin", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Count", "N", "Sample count", GH_ParamAccess.item, 10);
      pManager.AddNumberParameter("Radius", "R", "Sample radius", GH_ParamAccess.item, 100.0);
      pManager.AddCurveParameter("Obstacles", "O", "Obstacle outlines", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) 
    {
      pManager.AddPointParameter("Points", "P", "Intersection points of the sample rays with the obstacles", GH_ParamAccess.list);
      pManager.AddNumberParameter("Distance", "D", "List of intersection distances", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Hits", "H", "List of ray|obstacle hit flags", GH_ParamAccess.list);
    }
    #endregion

    #region GH_Component function

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      int count = 0;
      double radius = 0.0;
      // Reading the obstacles as curves means that input conversion to Curve happens before
      // SolveInstance runs.
      var obstacles = new List<Curve>();

      if (!DA.GetData(0, ref plane)) return;      
      if (!DA.GetData(1, ref count)) return;      
      if (!DA.GetData(2, ref radius)) return;      
      if (!DA.GetDataList(3, obstacles)) return;

      if (!plane.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sampling plane is invalid");
        return;
      }
      // Count divides the angle step below, so zero or negative values stop the solve.
      if (count <= 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sample count must be one or higher");
        return;
      }
      if (radius <= 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sample radius must be larger than zero");
        return;
      }

      // ------------------
      // Deal with null curves

      for (int i = obstacles.Count - 1; i >= 0; i += -1)
        if (obstacles[i] == null)
          obstacles.RemoveAt(i);

      // ------------------
      // Setup 

      var tol = GH_Component.DocumentTolerance();

      // Samples, distances and hits are parallel lists, and index ns in each refers to the same
      // ray.
      var samples = new List<Point3d>();
      var distances = new List<double>();
      var hits = new List<bool>();

      // ------------------
      // Sample the ray field

      for (int ns = 0; ns <= count - 1; ns ++)
      {
        // Sample the ray
        
        var angle = System.Math.PI * 2 * (Convert.ToDouble(ns) / Convert.ToDouble(count));
        
        // The angle is 2π·ns/count; with count 8 the rays step 45 degrees apart, starting along
        // the plane's X axis.
        var ox = radius * System.Math.Cos(angle);
        var oy = radius * System.Math.Sin(angle);
        
        var pt = plane.PointAt(ox, oy);
        
        // The line starts full length for each sample and is shortened in place when a curve
        // intersects it.
        var line = new Line(plane.Origin, pt);
        // The default endpoint is the full-radius point, so a ray with no hit reports a distance
        // equal to the radius.
        var endpoint = pt;
        var didhit = false;

        // Deal with ray|obstacle intersection

        foreach (var c in obstacles)
        {
          // The curve is rebuilt from the current line each time, so a later obstacle can only hit
          // inside the already clipped segment.
          var rlcc = new LineCurve(line);
          // The document tolerance is used for intersection, and double that for overlaps.
          var rc = Intersection.CurveCurve(rlcc, c, tol, 2.0 * tol);

          if (rc == null) continue;
          if (rc.Count == 0) continue;

          // Only the first intersection event is used, evaluated on the ray through ParameterA.
          endpoint = rlcc.PointAt(rc[0].ParameterA);
          didhit = true;
          line.To = endpoint;
        }

        samples.Add(endpoint);
        // The distance is measured from the plane origin, which is also the start of every ray.
        distances.Add(plane.Origin.DistanceTo(endpoint));
        // didhit is true when at least one curve reported an intersection with this ray.
        hits.Add(didhit);
      }

      // ------------------
      // Output results

      DA.SetDataList(0, samples);
      DA.SetDataList(1, distances);
      DA.SetDataList(2, hits);
    }
    #endregion
  }
}
