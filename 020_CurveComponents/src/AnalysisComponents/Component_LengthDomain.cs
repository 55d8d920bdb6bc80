using System;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the Component_LengthDomain class, which is responsible for controlling
  /// the Grasshopper Length Domain component.
  /// </summary>
  public class Component_LengthDomain : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_LengthDomain class.
    /// </summary>
    public Component_LengthDomain()
      : base("Length Domain", "LenD", "Measure the length of a curve subdomain.", "Curve", "Analysis")
    { }

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to measure", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Subdomain of curve to measure", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Length", "L", "Curve length on sub domain", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      Interval I = Interval.Unset;
      if (!DA.GetData(0, ref C)) { return; }
      if (!DA.GetData(1, ref I)) { return; }

      // A singleton interval spans zero length, so zero is returned before GetLength is asked
      // about an empty subdomain.
      if (I.IsSingleton)
      {
        // singleton interval should have no length
        DA.SetData(0, 0.0);  // no need to warn - this is an expected condition
        return;
      }

      // if the interval decreasing we make it increasing,
      // remeber that and negate the length at the end, 
      // since we want the length along the curve.
      bool decreasing = I.IsDecreasing;
      // GetLength is always called with an increasing interval; the sign is restored afterwards.
      // Example: domain [4,1] measures [1,4] and outputs the negated length.
      if (decreasing) { I.MakeIncreasing(); }

      double length = C.GetLength(I);
      if (RhinoMath.IsValidDouble(length))
      {
        // Reverse the sign of the calculated length if the original interval was not increasing
        if (decreasing) { DA.SetData(0, -length); }
        else { DA.SetData(0, length); }
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length calculation failed on curve subdomain");
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{188EDD02-14A9-4828-A521-34995B0D1E4A}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // The obscure flag keeps the icon off the main panel and shows it only in the dropdown.
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveLengthDomain_24x24; }
    }
  }
}
