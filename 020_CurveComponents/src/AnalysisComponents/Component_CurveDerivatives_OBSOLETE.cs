using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;


namespace AnalysisComponents
{
  /// <summary>
  /// Component that evaluates a curve at a certain parameter and returns
  /// the requested number of derivatives at that point.
  /// </summary>
  public class Component_CurveDerivatives_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveDerivatives class.
    /// </summary>
    public Component_CurveDerivatives_OBSOLETE()
      : base("Derivatives", "CDiv", 
        "Evaluate the derivatives of a curve at a specified parameter.",
        "Curve", "Analysis")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Count", "N", "Number of derivatives to solve", GH_ParamAccess.item, 3);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point on curve at {t}", GH_ParamAccess.item);
      pManager.AddVectorParameter("Derivatives", "d", "Curve derivative vectors at {t}", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve C = null;
      if (!DA.GetData(0, ref C))
        return;

      double t = double.NaN;
      if (!DA.GetData(1, ref t))
        return;
      if (!RhinoMath.IsValidDouble(t))
        return;

      int num_deriv = 0;
      if (!DA.GetData(2, ref num_deriv))
        return;

      Vector3d[] d = null;
      // A count of zero or less sets an error, yet still outputs the point and passes a null list
      // to output 1.
      if (num_deriv <= 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply a positive derivative count");
      }
      else
      {
        // The result holds num_deriv + 1 vectors, with the point at index 0.
        d = C.DerivativeAt(t, num_deriv);
        if (d == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be evaluated at: " + t);
        }
        else
        {
          // Drop the point at index 0 so only the derivative vectors are output.
          Vector3d[] derivs = new Vector3d[d.Length - 1];
          Array.Copy(d, 1, derivs, 0, derivs.Length);
          d = derivs;
        }
      }

      // The point is still written when the derivatives failed, so output 0 is filled even on
      // error.
      DA.SetData(0, C.PointAt(t));
      DA.SetDataList(1, d);
    }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    public override Guid ComponentGuid { get { return new Guid("{C2E16CA3-9508-4fa4-AEB3-0B1F0EBB72E3}"); } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveDerivatives_24x24; }
    }
  }
}
