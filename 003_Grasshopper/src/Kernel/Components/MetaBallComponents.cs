using System;
using System.Collections.Generic;

using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;
using Rhino.Collections;
using System.Drawing;
using Grasshopper.Kernel.Special;
using Rhino.Geometry.Intersect;
using GH_Util.MetaBall;

namespace Grasshopper.Kernel.Components
{
  #region class GH_MetaBallComponent
  /// <summary>
  /// Computes a 2D metaball isocurve through a point.
  /// </summary>
  public class GH_MetaBallComponent : GH_Component
  {
    #region constructor
    /// <summary>
    /// Initializes a new instance of the component.
    /// </summary>
    public GH_MetaBallComponent()
      : base("MetaBall", "MetaBall", "2D Metaball isocurve through point", "Mesh", "Triangulation")
    {
    }
    #endregion

    #region Icon
    /// <summary>
    /// Render icon.
    /// </summary>
    protected override Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Obj_MetaBallPoint_24x24;
      }
    }
    #endregion

    #region Exposure
    /// <summary>
    /// Deeper component.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }
    /// <summary>
    /// Guid.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{DC934310-67EB-4d1d-8607-7CC62A501DD9}"); }
    }
    #endregion

    #region IO
    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">Input parameter manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Point charge locations", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "Pl", "Metaball section plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddPointParameter("Point", "X", "Isocurve intersection", GH_ParamAccess.item);
      pManager.AddNumberParameter("Accuracy", "A", "Isocurve sampling accuracy (leave blank for adaptive accuracy)", GH_ParamAccess.item);

      pManager[3].Optional = true;
    }
    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">Output parameter manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Isocurve", "I", "Metaball isocurve", GH_ParamAccess.list);
    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var points = new List<GH_Point>();
      var plane = new Plane();
      var point = new Point3d();
      double accuracy = 0.0;

      // Any missing required input stops the solve without output or message.
      if (!DA.GetDataList<GH_Point>(0, points))
        return;
      if (!DA.GetData<Plane>(1, ref plane))
        return;
      if (!DA.GetData<Point3d>(2, ref point))
        return;
      // NaN marks the accuracy as not supplied and triggers the adaptive estimate below.
      if (!DA.GetData<double>(3, ref accuracy))
        accuracy = Double.NaN;

      var context = new GH_Context();
      foreach (var pt in points)
      {
        if (pt == null)
          continue;

        double u = 0.0;
        double v = 0.0;
        double w = 0.0;

        // Points are expressed in plane coordinates: u, v in the plane and w the signed distance
        // from it, used as the particle's third coordinate.
        plane.ClosestParameter(pt.Value, out u, out v);
        w = plane.DistanceTo(pt.Value);

        context.AddParticle(u, v, w, 1.0, 1.0);
      }

      if (context.ParticleCount == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for Metaball section");
        return;
      }

      double x = 0.0;
      double y = 0.0;
      plane.ClosestParameter(point, out x, out y);

      // Without a positive accuracy, a tenth of the value ClosestParticle reports for the isocurve
      // point is used.
      if (Double.IsNaN(accuracy) || accuracy <= 0.0)
      {
        double potential = accuracy;
        context.ClosestParticle(x, y, out potential);
        accuracy = potential * 0.1;
      }

      // Accuracy never drops below the document tolerance, which bounds the sampling density.
      accuracy = Math.Max(accuracy, GH_Component.DocumentTolerance());
      context.Accuracy = accuracy;

      // The threshold is the field value at the given point, so the isocurve passes through it.
      var threshold = context.Potential(x, y);
      GH_MetaBallComponent.SolveMetaBall(this, DA, context, plane, threshold);
    }

    /// <summary>
    /// Solves a metaball section for a context, plane and threshold.
    /// </summary>
    /// <param name="component">Owner component.</param>
    /// <param name="DA">Data access to use.</param>
    /// <param name="context">Metaball context.</param>
    /// <param name="plane">Section plane.</param>
    /// <param name="threshold">Potential field threshold.</param>
    public static void SolveMetaBall(GH_Component component, IGH_DataAccess DA, GH_Context context, Plane plane, double threshold)
    {
      var surfaces = context.SolveIsoSurfaces(threshold);
      var curves = new List<GH_Curve>();
      // No solution still outputs an empty list, so downstream data is cleared rather than kept.
      if (surfaces == null)
      {
        component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Metaball slice had no solutions");
        DA.SetDataList(0, curves);
        return;
      }

      // Solved curves lie in plane coordinates at z = 0 and are mapped back from the section plane
      // into world space.
      var xform = Transform.ChangeBasis(plane, Plane.WorldXY);
      foreach (var surface in surfaces)
      {
        var polyline = new Polyline();
        for (int vt = 0; vt < surface.Count; vt++)
          polyline.Add(surface[vt].X, surface[vt].Y, 0.0);

        polyline.Transform(xform);
        // Removes near-zero segments left by repeated samples so the polyline curve stays valid.
        polyline.DeleteShortSegments(1.0e-12);
        curves.Add(new GH_Curve(new PolylineCurve(polyline)));
      }

      DA.SetDataList(0, curves);
    }
    #endregion
  }
  #endregion

  #region class GH_MetaBallComponentThreshold
  /// <summary>
  /// Computes 2D metaball isocurves for a threshold value.
  /// </summary>
  public class GH_MetaBallComponentThreshold : GH_Component
  {
    #region constructor
    /// <summary>
    /// Initializes a new instance of the component.
    /// </summary>
    public GH_MetaBallComponentThreshold()
      : base("MetaBall(t)", "MetaBall(t)", "2D Metaball isosurface by threshold", "Mesh", "Triangulation")
    {
    }
    #endregion

    #region object model
    /// <summary>
    /// Deeper object.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }
    /// <summary>
    /// Guid.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{C48CF4D4-432C-41b6-B77A-77650479A31F}"); }
    }
    #endregion

    #region interface
    /// <summary>
    /// Render icon.
    /// </summary>
    protected override Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Obj_MetaBall_24x24;
      }
    }
    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">Input parameter manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Point charge locations", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "Pl", "Metaball section plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("Threshold", "T", "Isocurve threshold value", GH_ParamAccess.item, 0.5);
      pManager.AddNumberParameter("Accuracy", "A", "Isocurve sampling accuracy (leave blank for default accuracy)", GH_ParamAccess.item);

      pManager[3].Optional = true;
    }
    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">Output parameter manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Isocurve", "I", "Metaball isocurves", GH_ParamAccess.list);
    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var points = new List<GH_Point>();
      var plane = new Plane();
      double threshold = Double.NaN;
      double accuracy = Double.NaN;

      if (!DA.GetDataList<GH_Point>(0, points))
        return;
      if (!DA.GetData<Plane>(1, ref plane))
        return;
      if (!DA.GetData<double>(2, ref threshold))
        return;
      if (!DA.GetData<double>(3, ref accuracy))
        accuracy = Double.NaN;

      if (Double.IsNaN(threshold))
        return;
      // Zero is rejected along with negative values, though the message speaks only of negatives.
      if (threshold <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot solve for negative threshold");
        return;
      }

      var context = new GH_Context();
      // Extents start inverted so the first point sets both min and max; w is the signed distance
      // from the plane.
      double xmin = double.MaxValue;
      double ymin = double.MaxValue;
      double zmin = double.MaxValue;
      double xmax = double.MinValue;
      double ymax = double.MinValue;
      double zmax = double.MinValue;

      foreach (var pt in points)
      {
        if (pt == null)
          continue;

        double u = 0.0;
        double v = 0.0;
        double w = 0.0;

        plane.ClosestParameter(pt.Value, out u, out v);
        w = plane.DistanceTo(pt.Value);

        context.AddParticle(u, v, w, 1.0, 1.0);

        xmin = Math.Min(xmin, u);
        ymin = Math.Min(ymin, v);
        zmin = Math.Min(zmin, w);

        xmax = Math.Max(xmax, u);
        ymax = Math.Max(ymax, v);
        zmax = Math.Max(zmax, w);
      }

      if (context.ParticleCount == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for Metaball section");
        return;
      }

      // A non-positive accuracy is reported but does not stop the solve; it falls back to the
      // default.
      if (!Double.IsNaN(accuracy) && accuracy <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Accuracy must be a positive number, reverting to default accuracy");
        accuracy = Double.NaN;
      }

      if (Double.IsNaN(accuracy))
      {
        // Despite the name this is the bounding box diagonal, e.g. extents 3, 4, 0 give 5 and a
        // default accuracy of 0.05.
        double volume = Math.Pow(xmax - xmin, 2.0) + Math.Pow(ymax - ymin, 2.0) + Math.Pow(zmax - zmin, 2.0);
        volume = Math.Sqrt(volume);
        accuracy = 0.01 * volume;
      }

      accuracy = Math.Max(accuracy, GH_Component.DocumentTolerance());
      context.Accuracy = accuracy;

      GH_MetaBallComponent.SolveMetaBall(this, DA, context, plane, threshold);
    }
    #endregion
  }
  #endregion
}
