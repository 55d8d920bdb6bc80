using System;
using System.Linq;

using Rhino;
using Rhino.Collections;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the ComponentPlanar class, which is responsible for controlling
  /// the Grasshopper Planar component.
  /// </summary>
  public class Component_Planar : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentPlanar class.
    /// </summary>
    public Component_Planar()
      : base("Planar", "Planar", "Test a curve for planarity.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Planar", "p", "Planarity of curve", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Curve plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Deviation", "D", "Deviation from curve plane", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      if (!DA.GetData(0, ref curve)) { return; }

      Plane plane;
      // When a plane is found within document tolerance, the deviation is reported as zero instead
      // of being measured.
      if (curve.TryGetPlane(out plane, DocumentTolerance()))
      {
        DA.SetData(0, true);
        DA.SetData(1, plane);
        DA.SetData(2, 0.0);
        return;
      }

      NurbsCurve nc = curve.ToNurbsCurve();
      if(nc==null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be converted");
        // Even on failure a frame at the start is output as the plane, with NaN as the deviation.
        curve.FrameAt(curve.Domain.Min, out plane);
        DA.SetData(0, false);
        DA.SetData(1, plane);
        DA.SetData(2, double.NaN);
        return; //No NurbsCurve information available
      }

      // Sample the curve at regular steps and fit a plane through the samples.
      Point3dList points = new Point3dList();
      double t, t1;
      t1 = nc.Domain.Max;
      // A step of 0.002 of the domain gives about 500 samples; the end parameter is not sampled,
      // since the loop stops below t1.
      const double steps = 0.002;
      double delta = steps * nc.Domain.Length;
      for (t = nc.Domain.Min; t < t1; t = t + delta)
        points.Add(nc.PointAt(t));

      double worst_deviation = 0.0;
      // The fitted plane and its worst deviation are reported with Planar false, because
      // TryGetPlane already failed at tolerance.
      Plane.FitPlaneToPoints(points, out plane, out worst_deviation);
      DA.SetData(0, false);
      DA.SetData(1, plane);
      DA.SetData(2, worst_deviation);
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{5816EC9C-F170-4c59-AC44-364401FF84CD}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurvePlanarity_24x24; }
    }
  }
}
