using System;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the Component_ArcCenterPoint class, which is responsible for controlling
  /// the Grasshopper Center Point component. (OBSOLETE - replaced by DeconstructArc)
  /// </summary>
  [Obsolete]
  public class Component_ArcCenterPoint : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_ArcCenterPoint class.
    /// </summary>
    public Component_ArcCenterPoint()
      : base("Center", "Cen", "Find the center point and radius of arcs and circles.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddArcParameter("Arc", "A", "Arc or Circle", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Center of arc or circle", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius of arc or circle", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Arc.Unset is replaced by GetData; a circle input comes through as a full arc.
      Arc arc = Arc.Unset;
      if (!DA.GetData(0, ref arc)) { return; }

      DA.SetData(0, arc.Center);
      DA.SetData(1, arc.Radius);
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
      get { return new Guid("{AFFF17ED-5975-460b-9883-525AE0677088}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.ArcCenter_24x24; }
    }
  }
  
  /// <summary>
  /// Defines the Component_DeconstructArc class, which is responsible for controlling
  /// the Grasshopper Deconstruct Arc component.
  /// </summary>
  public class Component_DeconstructArc : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_DeconstructArc class.
    /// </summary>
    public Component_DeconstructArc()
      : base("Deconstruct Arc", "DArc", "Retrieve the base plane, radius and angle domain of an arc.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddArcParameter("Arc", "A", "Arc or Circle to deconstruct", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base Plane", "B", "Base plane of arc or circle", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius of arc or circle", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Angle", "A", "Angle domain (in radians) of arc", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Arc arc = Arc.Unset;
      if (!DA.GetData(0, ref arc)) { return; }

      DA.SetData(0, arc.Plane);
      DA.SetData(1, arc.Radius);
      // Angle domain is in radians, measured in the arc's base plane; a circle gives 0 to 2π.
      DA.SetData(2, arc.AngleDomain);
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{23862862-049A-40BE-B558-2418AACBD916}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.ArcCenter_24x24; }
    }
  }
}
