using System;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the ComponentLength class, which is responsible for controlling
  /// the Grasshopper Length component.
  /// </summary>
  public class Component_Length : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentLength class.
    /// </summary>
    public Component_Length()
      : base("Length", "Len", "Measure the length of a curve.", "Curve", "Analysis")
    { }

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to measure", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      // Grasshopper returns false when the input is missing or cannot be cast to a curve; no
      // output is set then.
      if (!DA.GetData(0, ref C)) { return; }

      // GetLength may return a non-finite value on degenerate geometry, so the result is checked
      // before output.
      double length = C.GetLength();
      if (RhinoMath.IsValidDouble(length))
      {
        DA.SetData(0, length);
      }
      else
      {
        // A warning rather than an error, so the solution keeps running and this iteration simply
        // yields no length.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length calculation failed on curve geometry");
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      // Saved documents refer to the component by this GUID, so changing it breaks loading of
      // existing files.
      get { return new Guid("{C75B62FA-0A33-4da7-A5BD-03FD0068FD93}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveLength_24x24; }
    }
  }
}
