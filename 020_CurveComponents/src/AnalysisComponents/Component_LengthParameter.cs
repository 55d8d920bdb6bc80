using System;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AnalysisComponents
{
  /// <summary>
  /// Defines the ComponentLengthParameter class, which is responsible for controlling
  /// the Grasshopper Length Parameter component.
  /// </summary>
  public class Component_LengthParameter : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the ComponentLengthParameter class.
    /// </summary>
    public Component_LengthParameter()
      : base("Length Parameter", "LenP", "Measure the length of a curve to and from a parameter.", "Curve", "Analysis")
    { }

    /// <summary>
    /// Registers all the input parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to measure", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameter", "P", "Parameter along curve", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters with the Grasshopper Component Server.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Length", "L-", "Curve length from start to parameter", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L+", "Curve length from parameter to end", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA"></param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      double T = 0.0;
      if (!DA.GetData(0, ref C)) return;
      if (!DA.GetData(1, ref T)) return;

      // Intervals: MakeIncreasing will fix the order of the t parameters
      // so this will work, no matter how the t is related to the domain of the curve
      Interval IntervalL = new Interval(C.Domain.Min, T);
      Interval IntervalR = new Interval(T, C.Domain.Max);

      // GetLength is only called with increasing intervals, so a T below Domain.Min is flipped
      // here rather than passed reversed.
      IntervalL.MakeIncreasing();
      IntervalR.MakeIncreasing();

      double lengthL = C.GetLength(IntervalL);
      double lengthR = C.GetLength(IntervalR);

      // Each side is checked on its own, so one output can be set while the other only raises a
      // warning.
      if (RhinoMath.IsValidDouble(lengthL))
      {
        DA.SetData(0, lengthL);
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length calculation failed from start to parameter");
      }

      if (RhinoMath.IsValidDouble(lengthR))
      {
        DA.SetData(1, lengthR);
      }
      else
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length calculation failed from parameter to end");
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{A1C16251-74F0-400f-9E7C-5E379D739963}"); }
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveLengthParameter_24x24; }
    }
  }
}
