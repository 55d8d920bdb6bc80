using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;

namespace AnalysisComponents
{
  /// <summary>
  /// Because the component has been modified, it's ID needed to be
  /// changed. This is to prevent people from upgrading components with
  /// slightly different parameters as well
  /// </summary>
  [Obsolete]
  public class Component_ControlPoints_OBSOLETE : GH_Component
  {

    /// <summary>
    /// Initializes a new instance of the ControlPoints class.
    /// </summary>
    public Component_ControlPoints_OBSOLETE() : base("Control Points", "CP", "Extract the nurbs control points of a curve.", "Curve", "Analysis")
    {}

    /// <summary>
    /// Retired version without the knots output, kept so old documents still load.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Control points of the Nurbs-form.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Weights", "W", "Weights of control points.", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is where all the magic happens.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // First, we need to retrieve all data from the input parameters.
      // We'll start by declaring variables and assigning them starting values.
      Curve C = null;

      // Next we need to retrieve the data from the input parameters and
      // store it in our local variables.
      if (!DA.GetData(0, ref C)) return;
      // Invalid curves end the solve silently, with no message and no output.
      if (!C.IsValid) return;

      List<GH_Point> Points = null;
      List<GH_Number> Weights = null;

      // We should now validate the data and warn the user if invalid data is supplied.
      NurbsCurve N = C.ToNurbsCurve();
      // On failed conversion both lists stay null and are still passed to the outputs below.
      if (N == null) this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be converted to Nurbs curve");
      else{
        // Lists are sized to the control point count, so points and weights stay index-aligned.
        Points = new List<GH_Point>(N.Points.Count);
        Weights = new List<GH_Number>(N.Points.Count);
        for (int i = 0; i < N.Points.Count; i++){
          ControlPoint CP = N.Points[i];
          Points.Add(new GH_Point(CP.Location));
          Weights.Add(new GH_Number(CP.Weight));
        }
      }
      // Finally assign the results to the output parameters.
      DA.SetDataList(0, Points);
      DA.SetDataList(1, Weights);
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{D7DF7658-E02D-4a48-A345-2195A68DB4EF}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.CurveCVs_24x24; }}

    /// <summary>
    /// The exposure of this component must be set to 'hidden' so the
    /// editor will not display it in the library panel.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
  }

  // ==========================================================
  // NEW COMPONENT ============================================
  // ==========================================================

  public class Component_ControlPoints : GH_Component
  {

    /// <summary>
    /// Initializes a new instance of the ControlPoints class.
    /// </summary>
    public Component_ControlPoints() : base("Control Points", "CP", "Extract the nurbs control points and knots of a curve.", "Curve", "Analysis")
    {}

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Control points of the Nurbs-form.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Weights", "W", "Weights of control points.", GH_ParamAccess.list);
      pManager.AddNumberParameter("Knots", "K", "Knot vector of Nurbs-form.", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is where all the magic happens.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // First, we need to retrieve all data from the input parameters.
      // We'll start by declaring variables and assigning them starting values.
      Curve C = null;

      // Next we need to retrieve the data from the input parameters and
      // store it in our local variables.
      if (!DA.GetData(0, ref C)) return;

      // Lists start empty, so a failed conversion outputs empty lists rather than nulls.
      List<GH_Point> points = new List<GH_Point>();
      List<GH_Number> weights = new List<GH_Number>();
      List<GH_Number> knots = new List<GH_Number>();

      // We should now validate the data and warn the user if invalid data is supplied.
      NurbsCurve N = C.ToNurbsCurve();
      if (N == null)
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be converted to Nurbs curve");
      else{
        // Points and weights share an index, so weights[i] belongs to points[i].
        for (int i = 0; i < N.Points.Count; i++){
          ControlPoint CP = N.Points[i];

          points.Add(new GH_Point(CP.Location));
          weights.Add(new GH_Number(CP.Weight));
        }

        // The knot list is read as the library stores it and is not the same length as the point
        // list.
        for (int i = 0; i < N.Knots.Count; i++)
          knots.Add(new GH_Number(N.Knots[i]));
      }

      // Finally assign the results to the output parameters.
      DA.SetDataList(0, points);
      DA.SetDataList(1, weights);
      DA.SetDataList(2, knots);
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{424EB433-2B3A-4859-BEAF-804D8AF0AFD7}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.CurveCVs_24x24; }}

    /// <summary>
    /// The exposure of this component is set to 'primary' and 'obscure' so the
    /// editor will only display it in the library panel on request.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }
  }
}
