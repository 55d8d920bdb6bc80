using System;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the Component_DeconstructRectangle class, which is responsible for controlling
  /// the Grasshopper Deconstruct Rectangle component.
  /// </summary>
  public class Component_DeconstructRectangle : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_DeconstructRectangle class.
    /// </summary>
    public Component_DeconstructRectangle() 
      : base("Deconstuct Rectangle", "DRec", "Retrieve the base plane and side intervals of a rectangle.", "Curve", "Analysis")
    { }

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddRectangleParameter("Rectangle", "R", "Rectangle to deconstruct", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base Plane", "B", "Base plane of rectangle", GH_ParamAccess.item);
      pManager.AddIntervalParameter("X Interval", "X", "Size interval along base plane X axis", GH_ParamAccess.item);
	  pManager.AddIntervalParameter("Y Interval", "Y", "Size interval along base plane Y axis", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rectangle3d rectangle = Rectangle3d.Unset;
      if (!DA.GetData(0, ref rectangle)) { return; }

      DA.SetData(0, rectangle.Plane);
      // X and Y are intervals along the plane axes, not plain widths, so they may start away from
      // zero or be decreasing.
      DA.SetData(1, rectangle.X);
      DA.SetData(2, rectangle.Y);
    }
    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{E5C33A79-53D5-4F2B-9A97-D3D45C780EDC}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.DecomposeRectangle_24x24; }
    }
  }
}
