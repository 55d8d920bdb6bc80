using System;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the ComponentEndPoints class, which is responsible for controlling
  /// the Grasshopper End Points component.
  /// </summary>
  public class Component_EndPoints : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentEndPoints class.
    /// </summary>
    public Component_EndPoints()
      : base("End Points", "End", "Extract the end points of a curve.", "Curve", "Analysis")
    { }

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
      pManager.AddPointParameter("Start", "S", "Curve start point", GH_ParamAccess.item);
      pManager.AddPointParameter("End", "E", "Curve end point", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C)) { return; }

      // For closed curves the start and end points coincide.
      DA.SetData(0, C.PointAtStart);
      DA.SetData(1, C.PointAtEnd);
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
      get { return new Guid("{11BBD48B-BB0A-4f1b-8167-FA297590390D}"); }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveEnds_24x24; }
    }
  }
}
