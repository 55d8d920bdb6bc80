using System;
using System.Linq;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the Component_PolygonCenterPoint_OBSOLETE class, which is responsible for 
  /// controlling the Grasshopper Polygon Center component.
  /// </summary>
  [Obsolete]
  public class Component_PolygonCenterPoint_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_PolygonCenterPoint_OBSOLETE class.
    /// (OBSOLETE - applies only to polylines)
    /// </summary>
    public Component_PolygonCenterPoint_OBSOLETE()
      : base("Polygon Center", "PCen", "Find the center point (average) for a polyline.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Polyline", "P", "Polyline to average.", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Average of polyline.", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      if (!DA.GetData(0, ref curve)) { return; }

      Polyline polyline;
      // Only curves that are exactly polylines are accepted; other curves raise an error and leave
      // no output.
      if (!curve.TryGetPolyline(out polyline))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot convert input curve to polyline");
        return;
      }

      Point3d center = Point3d.Origin;
      for (int i = 0; i < polyline.Count; i++)
      {
        // A closed polyline repeats its first point as the last, which is left out so it is not
        // counted twice.
        if (i == polyline.Count - 1 && polyline.IsClosed) { break; }
        center += polyline[i];
      }

      if (polyline.IsClosed)
      {
        // Example: a closed square stored as 5 points sums the 4 distinct corners and divides by
        // 4. The result is the vertex average, not the area centroid.
        center /= (polyline.Count - 1);
      }
      else
      {
        center /= (polyline.Count);
      }

      DA.SetData(0, center);
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{7BD7B551-CA79-4f01-B95A-7E9AB876F24D}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.PolygonCenter_24x24; }
    }
  }
}
