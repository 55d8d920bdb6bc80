using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;


namespace AnalysisComponents
{
  /// <summary>
  /// Component that evaluates a curve at a certain parameter and returns
  /// information about the torsion at that point.
  /// </summary>
  public class Component_CurveTorsion : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveTorsion class.
    /// </summary>
    public Component_CurveTorsion()
      : base("Torsion", "Torsion",
        "Evaluate the torsion of a curve at a specified parameter.",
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
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point on curve at {t}", GH_ParamAccess.item);
      pManager.AddNumberParameter("Torsion", "T", "Curvature torsion at {t}", GH_ParamAccess.item);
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

      // Asking for 3 derivatives returns four vectors, d[0] through d[3], where d[0] is the point.
      Vector3d[] d = C.DerivativeAt(t, 3);
      if (d == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be evaluated at: " + t);
        return;
      }

      // Torsion = ((d1×d2)·d3)/|d1×d2|². When the cross product is zero, at a straight or
      // inflection point, the torsion is reported as 0 rather than divided by zero.
      Vector3d Cx = Vector3d.CrossProduct(d[1], d[2]);
      if (Cx.IsZero)
      {
        DA.SetData(0, C.PointAt(t));
        DA.SetData(1, 0.0);
        return;
      }

      double torsion = (Cx * d[3]); // scalar triple product
      // Cx*Cx is the dot product, so den is |d1×d2|². It can still underflow to 0 when Cx is tiny
      // but not exactly zero.
      double den = Cx * Cx;
      if (den == 0)
      {
        DA.SetData(0, C.PointAt(t));
        DA.SetData(1, 0.0);
        return;
      }

      DA.SetData(0, C.PointAt(t));
      DA.SetData(1, torsion / den);
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;
   
    public override Guid ComponentGuid { get { return new Guid("{DBE9FCE4-B6B3-465f-9615-34833C4763BD}"); } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveTorsion_24x24; }
    }
  }
}
