using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino;

using CurveComponents.Properties;

namespace CurveComponents
{
  /// <summary>
  /// Component that fits two arcs joining a start point and tangent to an end point and tangent.
  /// The ratio weights how the curve is split between the two segments.
  /// </summary>
  public class Component_BiArc : GH_Component
  {
    #region Constructor
    /// <summary>
    /// Each implementation of GH_Component must provide a public 
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear, 
    /// Subcategory the panel. If you use non-existing tab or panel names, 
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_BiArc()
      : base("BiArc", "BiArc",
          "Create a bi-arc based on endpoints and tangents.",
          "Curve", "Primitive")
    {
    }

    #endregion

    #region Input and output
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Start Point", "S", "Start point of bi-arc.", GH_ParamAccess.item);
      pManager.AddVectorParameter("Start Tangent", "Ts", "Tangent vector at start of bi-arc.", GH_ParamAccess.item);
      pManager.AddPointParameter("End Point", "E", "End point of bi-arc.", GH_ParamAccess.item);
      pManager.AddVectorParameter("End Tangent", "Te", "Tangent vector at end of bi-arc.", GH_ParamAccess.item);
      // Defaults to 0.5 when nothing is connected, so this input never fails for lack of data.
      pManager.AddNumberParameter("Ratio", "R", "Ratio of bi-arc segment weight", GH_ParamAccess.item, 0.5);
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddArcParameter("First arc", "A1", "First segment of bi-arc curve", GH_ParamAccess.item);
      pManager.AddArcParameter("Second arc", "A2", "Segment segment of bi-arc curve", GH_ParamAccess.item);
      pManager.AddCurveParameter("Bi-Arc", "B", "Resulting bi-arc.", GH_ParamAccess.item);
      // Both single arcs are hidden, so only the joined curve previews by default.
      pManager.HideParameter(0);
      pManager.HideParameter(1);
    }
    public override GH_Exposure Exposure
    {
      // Obscure: shown only in the panel dropdown.
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }
    #endregion

    #region Main calculation
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d pointA = Point3d.Unset;
      Vector3d tangentA = Vector3d.Unset;
      Point3d pointB = Point3d.Unset;
      Vector3d tangentB = Vector3d.Unset;
      double ratio = Double.NaN;

      if (!DA.GetData(0, ref pointA)) { return; }
      if (!DA.GetData(1, ref tangentA)) { return; }
      if (!DA.GetData(2, ref pointB)) { return; }
      if (!DA.GetData(3, ref tangentB)) { return; }

      if (!DA.GetData(4, ref ratio)) { return; }
      // Rejects NaN and other invalid numbers before they reach the solver.
      if (!RhinoMath.IsValidDouble(ratio)) { return; }

      if (!pointA.IsValid) { return; }
      if (!tangentA.IsValid) { return; }
      if (!pointB.IsValid) { return; }
      if (!tangentB.IsValid) { return; }

      Arc A, B;
      Curve C;
      // BiArc.Solve returns both arcs and the joined curve together. On failure nothing is
      // written, so all three outputs stay empty.
      if (!BiArc.Solve(pointA, tangentA, pointB, tangentB, ratio, out A, out B, out C))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "BiArc could not be fitted");
        return;
      }

      DA.SetData(0, A);
      DA.SetData(1, B);
      DA.SetData(2, C);
    }
    #endregion

    #region Display
    /// <summary>
    /// Besides the default wires, draws a marker at the end of each first arc, which is where the
    /// two segments join, oriented along the tangent there.
    /// </summary>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      base.DrawViewportWires(args);

      // Nothing to mark when the solve produced no first arc.
      if (Params.Output[0].VolatileData.IsEmpty) return;

      try
      {
        System.Drawing.Color end_color = args.WireColour;
        if (Attributes.Selected) end_color = args.WireColour_Selected;

        // The cast assumes output 0 holds GH_Arc items. Any exception in drawing is swallowed
        // below, so a preview problem never interrupts the viewport.
        GH_Structure<GH_Arc> tree = (GH_Structure<GH_Arc>)Params.Output[0].VolatileData;
        foreach (List<GH_Arc> branch in tree.Branches)
        {
          if (branch == null) continue;

          foreach (GH_Arc item in branch)
          {
            if (item == null) continue;
            if (!item.IsValid) continue;

            Arc arc = item.Value;
            Point3d p = arc.EndPoint;
            Vector3d t = arc.TangentAt(arc.EndAngle);

            // The marker is rotated a quarter turn back (-π/2) relative to the tangent direction
            // t.
            args.Display.DrawMarker(p, t, end_color, 2, 10, -0.5 * Math.PI);
          }
        }
      }
      catch { return; }
    }
    #endregion
    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.BiArc_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{75F4B0FD-9721-47b1-99E7-9C098B342E67}"); }
    }
  }
}
