/*
 * Casts an evenly spaced fan of rays in the sampling plane, each running from the plane origin out
 * to the given radius, and clips every ray against the obstacles in list order. The actual
 * ray/obstacle test is handed to Component_IsovistRay.LineObstacleIntersect, which receives the
 * current ray and may move its endpoint. After each reported intersection the ray is shortened to
 * that point before the next obstacle is tested. The three outputs are parallel lists with one
 * entry per ray: the final endpoint, its distance from the origin, and the obstacle index or -1.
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
  public class Component_Isovist : GH_Component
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
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        // The Guid is what identifies this component type in saved definitions, so it must stay
        // fixed once files using it exist.
        return new Guid("{CAB92254-1C79-4e5a-9972-0A4412B35C88}");
      }
    }
    #endregion

    #region constructor
    public Component_Isovist()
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
      pManager.AddGeometryParameter("Obstacles", "O", "Obstacle outlines", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) 
    {
      pManager.AddPointParameter("Points", "P", "Intersection points of the sample rays with the obstacles", GH_ParamAccess.list);
      pManager.AddNumberParameter("Distance", "D", "List of intersection distances", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Index", "I", "List of obstacle indices for each hit, or -1 if no obstacle was hit", GH_ParamAccess.list);
    }
    #endregion

    #region GH_Component function

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      int count = 0;
      double radius = 0.0;
      // Obstacles are read as generic geometry rather than curves; deciding which types can be
      // intersected is left to LineObstacleIntersect.
      var obstacles = new List<IGH_GeometricGoo>();

      if (!DA.GetData(0, ref plane)) return;
      if (!DA.GetData(1, ref count)) return;
      if (!DA.GetData(2, ref radius)) return;
      if (!DA.GetDataList(3, obstacles)) return;

      if (!plane.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sampling plane is invalid");
        return;
      }
      // Count is used as a divisor in the angle formula, so zero must be rejected here.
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
      // Setup 

      var points = new List<Point3d>();
      var distances = new List<double>();
      var obidx = new List<int>();

      // ------------------
      // Sample the ray field

      for (int ns = 0; ns < count; ns++)
      {
        // Sample the ray
        
        var angle = Math.PI * 2 * (Convert.ToDouble(ns) / Convert.ToDouble(count));
        
        // The angle is 2π·ns/count, so count 4 gives rays at 0, 90, 180 and 270 degrees. ox and oy
        // are plane-local coordinates on a circle of the given radius.
        var ox = radius * Math.Cos(angle);
        var oy = radius * Math.Sin(angle);
        
        // PointAt turns the plane-local (ox, oy) into a world point, so the rays follow the
        // plane's orientation and not the world axes.
        var pt = plane.PointAt(ox, oy);
        
        // Each sample starts with a full-length ray, and the index -1 stands for "no obstacle
        // hit".
        var ray = new Line(plane.Origin, pt);
        var obidx_minimum = -1;

        // Deal with ray|obstacle intersection

        for (int no = 0; no < obstacles.Count; no ++)
        {
          var obstacle = obstacles[no];
          // The endpoint is seeded with the current ray end, so a call that finds nothing hands
          // back the ray unchanged.
          var endpoint = ray.To;

          switch (Component_IsovistRay.LineObstacleIntersect(ray, obstacle, ref endpoint))
          {
            case Component_IsovistRay.LineObstacleResult.NoResult:
            case Component_IsovistRay.LineObstacleResult.NullObstacle:
              continue;
            case Component_IsovistRay.LineObstacleResult.UnhandledType:
              // Replacing the entry with null means later rays pass null for this index instead of
              // the unhandled object.
              obstacles[no] = null;
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                string.Format("Obstacle at index {0} is of an unknown type.", no));
              continue;
            case Component_IsovistRay.LineObstacleResult.Intersection:
              break;
            default:
              continue;
          }

          // Later obstacles are tested only against this shortened segment, and the recorded index
          // becomes the last obstacle that reported a hit on it.
          ray.To = endpoint;
          obidx_minimum = no;
        }
        
        // When nothing was hit, ray.To is still the full-radius point, so the distance equals the
        // radius.
        points.Add(ray.To);
        distances.Add(plane.Origin.DistanceTo(ray.To));
        
        // The obstacle index of the most minimal segment becomes visible IF AND ONLY IF 
        // that index hit an obstacle.
        obidx.Add(obidx_minimum);
      }

      // ------------------
      // Output results

      DA.SetDataList(0, points);
      DA.SetDataList(1, distances);
      DA.SetDataList(2, obidx);
    }
    #endregion
  }
}
