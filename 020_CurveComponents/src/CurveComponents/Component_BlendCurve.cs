/*
 * Joins the end of curve A to the start of curve B with a blend curve from RhinoCommon's
 * Curve.CreateBlendCurve, using the two bulge factors and a chosen continuity level. SolveInstance
 * reads all five inputs, clamps the continuity integer into the 0 to 2 range and maps it onto
 * BlendContinuity before solving. If no blend can be built, coincident end-points under position
 * continuity give an error and an empty output. Other failures fall back to a straight line
 * between the two end-points.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;


namespace CurveComponents
{
  public class Component_BlendCurve : GH_Component
  {
    /// <summary>
    /// Public Constructor
    /// </summary>
    public Component_BlendCurve()
      : base("Blend Curve", "BlendC",
        "Create a blend curve between two curves.",
        "Curve", "Spline") { }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "First curve for blend", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Second curve for blend", GH_ParamAccess.item);
      pManager.AddNumberParameter("Bulge A", "Fa", "Bulge factor at A", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Bulge B", "Fb", "Bulge factor at B", GH_ParamAccess.item, 1.0);
      pManager.AddIntegerParameter("Continuity", "C", "Continuity of blend (0=position, 1=tangency, 2=curvature)", GH_ParamAccess.item, 2);

      // The continuity input is the fifth registered parameter, index 4. Naming its values 0 to 2
      // lets users pick them by name, and the cast skips the naming if the parameter is not a
      // Param_Integer.
      var param = pManager[4] as Param_Integer;
      if (param != null)
      {
        param.AddNamedValue("Position", 0);
        param.AddNamedValue("Tangency", 1);
        param.AddNamedValue("Curvature", 2);
      }
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Blend", "B", "Blend curve connecting the end of A to the start of B", GH_ParamAccess.item);
    }

    /// <summary>
    /// Component main solution function.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curveA = null;
      Curve curveB = null;
      double factorA = 1.0;
      double factorB = 1.0;
      int nContinuity = 2;

      // Any input that cannot be read ends the solve without setting an output.
      if (!DA.GetData(0, ref curveA))
        return;
      if (!DA.GetData(1, ref curveB))
        return;
      if (!DA.GetData(2, ref factorA))
        return;
      if (!DA.GetData(3, ref factorB))
        return;
      if (!DA.GetData(4, ref nContinuity))
        return;

      // Out-of-range values are clamped with a warning, so -1 becomes 0 (position) and 5 becomes 2
      // (curvature).
      if (nContinuity < (int)BlendContinuity.Position)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, position assumed");
        nContinuity = 0;
      }
      else if (nContinuity > (int)BlendContinuity.Curvature)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid continuity, curvature assumed");
        nContinuity = 2;
      }

      // Only 0, 1 or 2 can reach here, so position is the default and the two checks cover the
      // other values.
      BlendContinuity bc = BlendContinuity.Position;
      if (nContinuity == 1)
        bc = BlendContinuity.Tangency;
      if (nContinuity == 2)
        bc = BlendContinuity.Curvature;

      Curve blend = Curve.CreateBlendCurve(curveA, curveB, bc, factorA, factorB);
      if (blend == null)
      {
        //If the two curves are contiguous, but there is no fit for positional continuity, we may just connect the two curves with a straight line.
        if (bc == BlendContinuity.Position)
        {
          // A gap under 1e-12 counts as coincident. A line would have zero length there, so the
          // output is cleared instead of falling through to the line fallback.
          if (curveA.PointAtEnd.DistanceTo(curveB.PointAtStart) < 1e-12)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Positional continuity cannot be solved for coincident end-points");
            DA.SetData(0, null);
            return;
          }
        }

        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Blend curve could not be solved for unknown reasons");
        // An error is still reported, but the output receives a LineCurve from the end of A to the
        // start of B, so later components get geometry.
        blend = new LineCurve(curveA.PointAtEnd, curveB.PointAtStart);
      }

      DA.SetData(0, blend);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quarternary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5909DBCB-4950-4ce4-9433-7CF9E62EE011}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.BlendCurve_24x24; }
    }
  }
}
