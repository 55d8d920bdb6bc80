using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;

namespace AnalysisComponents
{
  /// <summary>
  /// Outputs the control polygon of a curve's NURBS form, both as a curve and as its points.
  /// </summary>
  public class Component_ControlPolygon : GH_Component{

    /// <summary>
    /// Initializes a new instance of the ControlPolygon class.
    /// </summary>
    public Component_ControlPolygon() : base("Control Polygon", "CPoly", "Extract the nurbs control polygon of a curve.", "Curve", "Analysis")
    {}

    protected override void RegisterInputParams(GH_InputParamManager pManager){
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager){
      pManager.AddCurveParameter("Polygon", "C", "Control polygon curve for input curve adjusted for periodicity.", GH_ParamAccess.item);
      pManager.AddPointParameter("Points", "P", "Control polygon points.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // First, we need to retrieve all data from the input parameters.
      // We'll start by declaring variables and assigning them starting values.
      Curve C = null;

      // Next we need to retrieve the data from the input parameters and
      // store it in our local variables.
      if (!DA.GetData(0, ref C)) return;

      // We should now validate the data and warn the user if invalid data is supplied.
      Polyline Cage = null;
      NurbsCurve N = C.ToNurbsCurve();
      if (N == null) this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be converted to Nurbs curve");
      else{
        // Built from the NURBS control points, so for a periodic curve the cage reflects the
        // periodic point layout.
        Cage = N.Points.ControlPolygon();
        if (Cage == null) this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Control polygon could not be created");
      }
      // Finally assign the results to the output parameters.
      DA.SetData(0, Cage);
      // Cage is null on any failure, and both outputs then receive null.
      DA.SetDataList(1, Cage);
    }

    /// <summary>
    /// Returns the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid{get { return new Guid("{66D2A68E-2F1D-43d2-A53B-C6A4D17E627B}"); }}

    /// <summary>
    /// Returns the Icon for this component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon{get{ return CurveComponents.Properties.Resources.CurveControlPolygon_24x24; }}

    /// <summary>
    /// The exposure of this component is set to 'primary' so the
    /// editor will display it in the library panel.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
  }
}
