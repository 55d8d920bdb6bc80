/*
 * Samples a single ray: the input line supplies only a start point and a direction, and is rebuilt
 * to the given radius length. The rebuilt line is then clipped against each curve obstacle in
 * turn. Outputs are the final endpoint, the length of the clipped line and whether any obstacle
 * was hit. Because its exposure is hidden, the component does not show in the toolbar, but saved
 * definitions can still load it by its Guid.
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
  public class Component_IsovistRay_OBSOLETE : GH_Component
  {
    #region fields and properties
    protected override Bitmap Icon
    {
      get
      {
        return Resources.IsovistSample_24x24;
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
        return new Guid("{769F5B35-1780-4823-B593-118ECC3560E0}");
      }
    }
    #endregion

    #region constructor
    public Component_IsovistRay_OBSOLETE()
      : base("IsoVist Ray", "IVRay",
          "Compute a single isovist sample at a location",
          "Intersect", "Mathematical")
    {
    }
    #endregion

    #region GH inputs
    
    protected override void RegisterInputParams(GH_InputParamManager pManager) 
    {
      pManager.AddLineParameter("Sample", "S", "Sampling ray", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Sample radius", GH_ParamAccess.item, 100.0);
      pManager.AddCurveParameter("Obstacles", "O", "Obstacle outlines", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) 
    {
      pManager.AddPointParameter("Point", "P", "Intersection point of the sample ray with the obstacles", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance from ray start to intersection point", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Hit", "H", "Hit flag indicating whether the ray hit any of the obstacles", GH_ParamAccess.item);
    }
    #endregion

    #region GH_Component function

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Line line = Line.Unset;
      double radius = 0.0;
      var obstacles = new List<Curve>();

      if (!DA.GetData(0, ref line)) return;
      if (!DA.GetData(1, ref radius)) return;
      // Null curves can arrive in the list; they are stripped below, before any intersection is
      // attempted.
      if (!DA.GetDataList(2, obstacles)) return;

      // An invalid line, such as zero length, has no usable UnitTangent for the radius rebuild.
      if (!line.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sampling ray is invalid");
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

      // ------------------
      // Sample the ray field
      
      line = new Line(line.From, line.From + (radius * line.UnitTangent));
      // If no obstacle hits, the endpoint stays at the full-radius end and the hit flag stays
      // false.
      var endpoint = line.To;
      var didhit = false;
      
      // Deal with ray|obstacle intersection
      foreach (var c in obstacles)
      {
        // The LineCurve is rebuilt from the current, possibly shortened line on each pass, so each
        // obstacle is tested only against the part of the ray still remaining.
        var rlcc = new LineCurve(line);
        // The intersection tolerance is the document tolerance, and the overlap tolerance is twice
        // that.
        var rc = Intersection.CurveCurve(rlcc, c, tol, 2.0 * tol);

        if (null == rc) continue;
        if (0 == rc.Count) continue;

        // The hit point is taken from the first intersection event and evaluated on the ray curve
        // through ParameterA.
        endpoint = rlcc.PointAt(rc[0].ParameterA);
        didhit = true;
        line.To = endpoint;
      }

      // ------------------
      // Output results

      DA.SetData(0, endpoint);
      // line.To always tracks the endpoint, so the line's length is the distance from the ray
      // start to the returned point.
      DA.SetData(1, line.Length);
      DA.SetData(2, didhit);
    }
    #endregion
  }
}
