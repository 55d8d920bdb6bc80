using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Component_CurveSeam
  /// </summary>
  public class Component_CurveSeam : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CurveSeam class.
    /// </summary>
    public Component_CurveSeam()
      : base("Seam", "Seam",
          "Adjust the seam of a closed curve.",
          "Curve", "Util")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to adjust", GH_ParamAccess.item);
      pManager.AddNumberParameter("Seam", "t", "Parameter of new seam", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Adjusted curve", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      double seam = 0.0;

      if (!DA.GetData(0, ref curve)) return;
      // The Seam input has no default, so nothing is output until it is given a value.
      if (!DA.GetData(1, ref seam)) return;

      // Only closed curves have a seam. Open curves are passed through unchanged with a remark.
      if (!curve.IsClosed)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Curve is not closed and the seam cannot be adjusted");
        DA.SetData(0, curve);
        return;
      }

      // The domain is saved because moving the seam can shift the parameterization. Restoring it
      // keeps the same parameter values as before the move.
      Interval domain = curve.Domain;
      if (!curve.ChangeClosedCurveSeam(seam))
      {
        // On failure the curve is output anyway, and only a remark is posted.
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Curve seam adjustment failed for unknown reasons");
      }
      else
      {
        curve.Domain = domain;
      }
      DA.SetData(0, curve);
    }

    #region properties
    /// <summary>
    /// The hidden status options:
    /// Always visible: GH_Exposure.primary
    /// Visible unless hidden by cluster parents: GH_Exposure.secondary
    /// Hidden by default: GH_Exposure.tertiary
    /// Always hidden: GH_Exposure.hidden
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{42AD8DC1-B0C0-40df-91F5-2C46E589E6C2}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.AdjustSeam_24x24;
      }
    }
    #endregion
  }
}
