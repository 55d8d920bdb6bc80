using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace CurveComponents
{
  /// <summary>
  /// Component_JoinCurves
  /// </summary>
  public class Component_JoinCurves : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_JoinCurves class.
    /// </summary>
    public Component_JoinCurves()
      : base("Join Curves", "Join",
          "Join as many curves as possible",
          "Curve", "Util")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Curves to join", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Preserve", "P", "Preserve direction of input curves", GH_ParamAccess.item, false);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Joined curves and individual curves that could not be joined.", GH_ParamAccess.list);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      bool preserve = false;
      if (!DA.GetData(1, ref preserve)) return;

      List<GH_Curve> geometry = new List<GH_Curve>();
      // Reads the GH_Curve wrappers so that null entries can be skipped instead of failing the
      // whole list.
      if (!DA.GetDataList(0, geometry)) return;
      var curves = new List<Curve>();
      foreach(var gh_curve in geometry)
      {
        if (null == gh_curve) continue;
        curves.Add(gh_curve.Value);
      }

      if (curves.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Insufficient curves for join operation");
        return;
      }
      // A single curve has nothing to join with, so it is returned unchanged.
      if (curves.Count == 1)
      {
        DA.SetDataList(0, curves); // input curve is already joined
        return;
      }

      // Joining uses the document tolerance. With preserve true, no input curve is reversed to
      // make the join.
      Curve[] joint = Curve.JoinCurves(curves, GH_Component.DocumentTolerance(), preserve);
      // On failure a warning is posted and null is still set, so the output stays empty.
      if (null == joint) this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve joining failed.");
      DA.SetDataList(0, joint);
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
      get { return GH_Exposure.primary; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{8073A420-6BEC-49e3-9B18-367F6FD76AC3}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.JoinCurves_24x24;
      }
    }
    #endregion
  }
}
