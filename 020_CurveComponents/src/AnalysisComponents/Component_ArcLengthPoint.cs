using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace AnalysisComponents
{
  /// <summary>
  /// Represents a component that evaluates curves and returns
  /// information about the point and tangent vector at a certain
  /// length along the curve.
  /// </summary>
  public class Component_ArcLengthPoint : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_ArcLengthPoint class.
    /// </summary>
    public Component_ArcLengthPoint()
      : base("Evaluate Length", "Eval", 
        "Evaluate a curve at a certain factor along its length. " +
        "Length factors can be supplied both in curve units and normalized units. " +
        "Change the [N] parameter to toggle between the two modes." ,
        "Curve", "Analysis")
    {
    }

    /// <summary>
    /// Text typed when the component is created goes to input 1 (Length), not to the curve.
    /// </summary>
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Length factor for curve evaluation", GH_ParamAccess.item, 0.0);
      pManager.AddBooleanParameter("Normalized", "N", "If True, the Length factor is normalized (0.0 ~ 1.0)", GH_ParamAccess.item, true);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
      pManager.AddPointParameter("Point", "P", "Point at the specified length", GH_ParamAccess.item);
      pManager.AddVectorParameter("Tangent", "T", "Tangent vector at the specified length", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameter", "t", "Curve parameter at the specified length", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance( IGH_DataAccess DA )
    {
      Curve C = null;
      if( !DA.GetData( 0, ref C ) )
        return;

      double length = double.NaN;
      if( !DA.GetData( 1, ref length ) )
        return;
      if( !RhinoMath.IsValidDouble( length ) )
        return;

      bool normalized = false;
      if (!DA.GetData(2, ref normalized))
        return;

      // An absolute length is turned into a 0..1 fraction. For a curve of length 20, L = 5 becomes
      // 0.25. A curve of zero length maps every input to 0.
      if (!normalized)
      {
        double L = C.GetLength();
        if (L <=  0.0)
          length = 0.0;
        else
          length = length / L;
      }

      // Values just below 0 or above 1, within 1e-10, are snapped to the boundary. Anything
      // further out ends the solve with no outputs.
      if (length < 0.0)
      {
        if (length >= -1e-10)
          length = 0.0;
        else
        {
          if (normalized)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Normalized length cannot be smaller than zero.");
          else
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length factor cannot be smaller than zero.");
          return;
        }
      }

      if (length > 1.0)
      {
        if (length - 1.0 < 1e-10)
          length = 1.0;
        else
        {
          if (normalized)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Normalized length cannot be larger than one.");
          else
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Length factor cannot be larger than the length of the curve.");
          return;
        }
      }

      double t = 0;
      // From here on, length is always normalized in [0,1], whichever mode was chosen.
      if( C.NormalizedLengthParameter( length, out t ) )
      {
        DA.SetData( 0, C.PointAt( t ) );
        DA.SetData( 1, C.TangentAt( t ) );
        DA.SetData( 2, t );
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format( "Curve could not be evaluated at: {0:0.00}", length ) );
    }

    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    public override Guid ComponentGuid { get { return new Guid("{6B021F56-B194-4210-B9A1-6CEF3B7D0848}"); } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.ArcLength_24x24; }
    }
  }
}
