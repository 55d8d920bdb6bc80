/*
 * Offsets a curve by a distance within a plane using Curve.Offset with a selectable corner style,
 * then joins the resulting pieces. SolveInstance validates the distance and plane, clamps the
 * corner flag into 0..4 and maps it onto CurveOffsetCornerStyle. A zero distance returns the input
 * curve unchanged. The output is a list because an offset can produce several curves, and if
 * joining returns null the unjoined pieces are output with a warning.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace CurveComponents
{
  public class Component_OffsetCurve : GH_Component, IGH_InitCodeAware
  {
    public Component_OffsetCurve() : base("Offset", "Offset", "Offset a curve with a specified distance.", "Curve", "Util") { }

    /// <summary>
    /// Init code typed when placing the component is assigned to input 1, the Distance.
    /// </summary>
    void IGH_InitCodeAware.SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to offset", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 1.0);
      pManager.AddPlaneParameter("Plane", "P", "Plane for offset operation", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddIntegerParameter("Corners", "C", "Corner type flag. Possible values:" + Environment.NewLine + Environment.NewLine + "none = 0" + Environment.NewLine + "sharp = 1" + Environment.NewLine + "round = 2" + Environment.NewLine + "smooth = 3" + Environment.NewLine + "chamfer = 4", GH_ParamAccess.item, 1);

      // pManager[3] is the Corners input; its named values match the mapping in SolveInstance.
      var param = pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer;
      if (param != null)
      {
        param.AddNamedValue("None", 0);
        param.AddNamedValue("Sharp", 1);
        param.AddNamedValue("Round", 2);
        param.AddNamedValue("Smooth", 3);
        param.AddNamedValue("Chamfer", 4);
      }
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting offsets", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      double distance = double.NaN;
      Plane plane = Plane.Unset;
      int corner_type = 0;

      if (!DA.GetData(0, ref crv)) return;
      if (!DA.GetData(1, ref distance)) return;
      if (!DA.GetData(2, ref plane)) return;
      if (!DA.GetData(3, ref corner_type)) return;

      if (!Rhino.RhinoMath.IsValidDouble(distance)) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset distance not a valid number"); return; }
      if (!plane.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset plane not a valid plane"); return; }
      double abs_dist = System.Math.Abs(distance);
      // The fitting tolerance is the document tolerance, capped at a tenth of the distance: a
      // document tolerance of 0.01 with a distance of -0.05 gives 0.005.
      double tol = System.Math.Min(DocumentTolerance(), 0.1 * abs_dist);
      double angle_tol = 0.1 * DocumentAngleTolerance();

      // Clamps the flag so that 7 becomes 4 and -2 becomes 0.
      corner_type = System.Math.Min(corner_type, 4);
      corner_type = System.Math.Max(corner_type, 0);

      // Only an exact zero is caught here; a negative distance is passed on to Offset with its
      // sign.
      if (distance == 0.0)
      {
        DA.SetDataList(0, new Curve[] { crv });
        return;
      }

      CurveOffsetCornerStyle corner_style = CurveOffsetCornerStyle.None;
      if (corner_type == 0) corner_style = CurveOffsetCornerStyle.None;
      if (corner_type == 1) corner_style = CurveOffsetCornerStyle.Sharp;
      if (corner_type == 2) corner_style = CurveOffsetCornerStyle.Round;
      if (corner_type == 3) corner_style = CurveOffsetCornerStyle.Smooth;
      if (corner_type == 4) corner_style = CurveOffsetCornerStyle.Chamfer;

      Curve[] offsets = null;
            offsets = crv.Offset(plane, distance, tol, corner_style);
      if (null == offsets)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve offset failed.");
        return;
      }
      
      // The offset pieces are joined so that connected results come out as single curves.
      Curve[] joined = Curve.JoinCurves(offsets);
      if (null == joined) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Offset succeeded, but join failed. Output may be segmented."); DA.SetDataList(0, offsets); }
      else DA.SetDataList(0, joined);
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{1A38D325-98DE-455c-93F1-BCA431BC1243}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveOffset_24x24; }
    }
  }
}
