using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace AnalysisComponents
{
  /// <summary>
  /// Component that evaluates a curve at a certain parameter and returns
  /// information about the radial curvature at that point, as well as the
  /// corresponding osculator fit.
  /// </summary>
  public class Component_CurveCurvature : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveCurvature class.
    /// </summary>
    public Component_CurveCurvature()
      : base("Curvature", "Curvature",
        "Evaluate the curvature of a curve at a specified parameter.",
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
      pManager.AddVectorParameter("Curvature", "K", "Curvature vector at {t}", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curvature", "C", "Curvature circle at {t}", GH_ParamAccess.item);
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

      Point3d P = C.PointAt(t);
      Vector3d T = C.TangentAt(t);
      // RhinoCommon returns a curvature vector whose length is 1/radius. A zero vector means the
      // curve is straight at t, which the message below calls infinite.
      Vector3d K = C.CurvatureAt(t);
      double L = K.Length;

      DA.SetData(0, P);
      DA.SetData(1, K);

      // With near-zero curvature, a 200-unit line along the tangent, centred on P, stands in for
      // the circle.
      if (L < RhinoMath.SqrtEpsilon)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Curvature is infinite at: {0}", t));
        Line osc = new Line(P - T * 100.0, P + T * 100.0);
        DA.SetData(2, osc);
      }
      else
      {
        // K/|K|² has length 1/|K|, the radius. For |K| = 0.5, N has length 2 and the circle passes
        // through P + 2N, at distance 4, the diameter.
        Vector3d N = K / (L * L);
        // The circle is built through P, tangent to T there, passing through the point opposite P.
        Circle cir = new Circle(P, T, P + N * 2.0);
        if (!cir.IsValid)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error occured during curvature calculation");
          return;
        }

        DA.SetData(2, cir);
      }
    }

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    public override Guid ComponentGuid { get { return new Guid("{AAA665BD-FD6E-4ccb-8D2C-C5B33072125D}"); } }

    protected override System.Drawing.Bitmap Icon {
      get { return CurveComponents.Properties.Resources.CurveCurvature_24x24; }
    }
  }
}
