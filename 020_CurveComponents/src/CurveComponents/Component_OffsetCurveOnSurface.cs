using System;

using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace CurveComponents
{
  /// <summary>
  /// Component_OffsetCurveOnSurface
  /// </summary>
  public class Component_OffsetCurveOnSurface : GH_Component, IGH_InitCodeAware
  {
    /// <summary>
    /// Initializes a new instance of the Component_OffsetCurveOnSurface class.
    /// </summary>
    public Component_OffsetCurveOnSurface()
      : base("Offset on Srf", "OffsetS",
          "Offset a curve on a surface with a specified distance.",
          "Curve", "Util")
    {
    }

    #region IGH_InitCodeAware interface

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      // Lets typed init code set the Distance input, which is parameter index 1.
      this.AssignInitCodeToInputParameter(1, code);
    }

    #endregion

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to offset", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 1.0);
      pManager.AddSurfaceParameter("Surface", "S", "Surface for offset operation", GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting offsets", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      double distance = double.NaN;
      // A Brep is read so the offset can run on its first face; any further faces are ignored.
      Brep surface = null;

      if (!DA.GetData(0, ref curve)) return;
      if (!DA.GetData(1, ref distance)) return;
      if (!DA.GetData(2, ref surface)) return;

      if (!RhinoMath.IsValidDouble(distance)) return;
      // A zero offset is passed through as a one-item list, matching the list output.
      if (distance == 0)
      {
        DA.SetDataList(0, new Curve[] { curve });
        return;
      }

      double tol = GH_Component.DocumentTolerance();
      // The tolerance is capped at 5% of the distance so small offsets are not swallowed. For
      // example, with document tolerance 0.01 and distance 0.1, tol becomes 0.005.
      tol = Math.Min(tol, Math.Abs(distance) * 0.05);
      Curve[] offsets = curve.OffsetOnSurface(surface.Faces[0], distance, tol);
      if (offsets != null)
      {
        // The offset may come back in pieces. Joining merges them where possible, and if the join
        // fails the raw pieces are output with a remark.
        Curve[] joined = Curve.JoinCurves(offsets);
        if (joined != null)
          DA.SetDataList(0, joined);
        else
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Offset succeeded, but join failed. Output may be segmented.");
          DA.SetDataList(0, offsets);
        }
      }
      else
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve offset failed.");
      }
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
      get { return new Guid("{B6F5CB51-F260-4c74-BF73-DEB47DE1BF91}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.OffsetOnSurface_24x24;
      }
    }
    #endregion
  }
}
