/*
 * Intersects a surface with an infinite version of a line: the line is first turned by
 * Param_Line.LineThroughBox into a segment spanning the surface's bounding box, and that segment
 * is then intersected with the surface's Brep. Component_SurfaceLineIntersect_OBSOLETE takes the
 * limit-to-first choice as a boolean input. Component_SurfaceLineIntersect keeps the same choice
 * in a context-menu flag, saves it with the document and switches its outputs between list and
 * item access. Both components share the same solve steps and map each hit back to surface uv and
 * normal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Parameters;


namespace SurfaceComponents.SolidComponents
{
  /// <summary>
  /// Component to intersect a surface and a line
  /// </summary>
  public class Component_SurfaceLineIntersect_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public Component_SurfaceLineIntersect_OBSOLETE()
      : base("Surface | Line", "SCX", "Solve intersection events for a surface and a line.", "Intersect", "Mathematical")
    { }

    /// <summary>
    /// Registers Input Params.
    /// </summary>
    /// <param name="pManager">The input manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
      // The default of false means all intersections are returned unless this input is set.
      pManager.AddBooleanParameter("First", "F", "Limit to first intersection", GH_ParamAccess.item, false);
    }

    /// <summary>
    /// Registers Output Params.
    /// </summary>
    /// <param name="pManager">The output manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
      pManager.AddPointParameter("UV Points", "uv", "Surface {uv} coordinates at intersection events", GH_ParamAccess.list);
      pManager.AddVectorParameter("Normal", "N", "Surface normal vector at intersection events", GH_ParamAccess.list);
      pManager.HideParameter(2);
    }

    /// <summary>
    /// Main component solver.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface brep = null;
      Line line = Line.Unset;
      bool first = false;

      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref line)) { return; }
      if (!DA.GetData(2, ref first)) { return; }

      // The box bounds the segment that is built from the line, so without a valid box there is
      // nothing to intersect.
      BoundingBox bbox = brep.Boundingbox;
      if (!bbox.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Bounding box computatation failed"); return; }

      Line projection = Param_Line.LineThroughBox(line, bbox);
      if (!projection.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray could not be projected."); return; }

      Curve[] events;
      Point3d[] points;

      // A LineCurve is built from the segment because the curve-Brep intersection takes a Curve.
      if (!Intersection.CurveBrep(new LineCurve(projection), brep.Value, DocumentTolerance(), out events, out points))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      // In first-only mode, only points[0] (in the order returned) is used; overlap curves are not
      // output and the remaining outputs each get one item.
      if (first)
      {
        if (points == null || points.Length == 0) { return; }
        double u = 0;
        double v = 0;
        brep.Face.ClosestPoint(points[0], out u, out v);
        DA.SetData(1, points[0]);
        DA.SetData(2, new GH_Point(new Point3d(u, v, 0)));
        DA.SetData(3, new GH_Vector(brep.Face.NormalAt(u, v)));
        return;
      }

      DA.SetDataList(0, events);
      DA.SetDataList(1, points);

      List<GH_Point> UVs = new List<GH_Point>();
      List<GH_Vector> Ns = new List<GH_Vector>();
      // Each point's uv comes from closest-point projection onto the face, and the normal is
      // evaluated at that uv.
      foreach (Point3d p in points)
      {
        double u = 0;
        double v = 0;
        brep.Face.ClosestPoint(p, out u, out v);
        UVs.Add(new GH_Point(new Point3d(u, v, 0)));
        Ns.Add(new GH_Vector(brep.Face.NormalAt(u, v)));
      }
      DA.SetDataList(2, UVs);
      DA.SetDataList(3, Ns);
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps this component off the toolbar.
      get { return GH_Exposure.hidden; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{C2C73357-BFD2-45af-89FF-40CA02A3442F}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.SurfaceLineIntersection_24x24; }
    }
  }


  public class Component_SurfaceLineIntersect : GH_Component
  {
    /// <summary>
    /// Limit-to-first flag; it is set from the context menu and stored as "LimitToFirst" when the
    /// document is saved.
    /// </summary>
    private bool m_first;

    public Component_SurfaceLineIntersect()
      : base("Surface | Line", "SLX", "Solve intersection events for a surface and a line.", "Intersect", "Mathematical")
    {
      // Shows the flag's state on the component when it is first created.
      UpdateMessage();
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{A834E823-AE01-44d8-9066-C138EEB6F391}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.SurfaceLineIntersection_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
      pManager.AddPointParameter("UV Points", "uv", "Surface {uv} coordinates at intersection events", GH_ParamAccess.list);
      pManager.AddVectorParameter("Normal", "N", "Surface normal vector at intersection events", GH_ParamAccess.list);
      pManager.HideParameter(2);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface brep = null;
      Line line = Line.Unset;

      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref line)) { return; }

      BoundingBox bbox = brep.Boundingbox;
      if (!bbox.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Bounding box computatation failed"); return; }

      Line projection = Param_Line.LineThroughBox(line, bbox);
      if (!projection.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray could not be projected."); return; }

      Curve[] events;
      Point3d[] points;

      if (!Intersection.CurveBrep(new LineCurve(projection), brep.Value, DocumentTolerance(), out events, out points))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      // Same first-only path as the boolean-input version, but driven by the menu flag, whose
      // output access is then item.
      if (m_first)
      {
        if (points == null || points.Length == 0) { return; }
        double u = 0;
        double v = 0;
        brep.Face.ClosestPoint(points[0], out u, out v);
        DA.SetData(1, points[0]);
        DA.SetData(2, new GH_Point(new Point3d(u, v, 0)));
        DA.SetData(3, new GH_Vector(brep.Face.NormalAt(u, v)));
        return;
      }

      DA.SetDataList(0, events);
      DA.SetDataList(1, points);

      List<GH_Point> UVs = new List<GH_Point>();
      List<GH_Vector> Ns = new List<GH_Vector>();
      foreach (var p in points)
      {
        double u = 0;
        double v = 0;
        brep.Face.ClosestPoint(p, out u, out v);
        UVs.Add(new GH_Point(new Point3d(u, v, 0)));
        Ns.Add(new GH_Vector(brep.Face.NormalAt(u, v)));
      }
      DA.SetDataList(2, UVs);
      DA.SetDataList(3, Ns);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // The menu item's check mark mirrors m_first, and clicking it calls Menu_LimitFirstClicked.
      var mi = Menu_AppendItem(menu, "Limit To First", Menu_LimitFirstClicked, true, m_first);
      mi.ToolTipText = @"When checked, only the first intersection is considered";
    }

    private void Menu_LimitFirstClicked(Object sender, EventArgs e)
    {
      // The undo record is taken before the flag and the access changes, so undo restores the
      // earlier state.
      RecordUndoEvent("Limit First");
      if (m_first)
      {
        m_first = false;
        // All four outputs switch together: list access when every intersection is returned, item
        // access when only the first is returned.
        Params.Output[0].Access = GH_ParamAccess.list;
        Params.Output[1].Access = GH_ParamAccess.list;
        Params.Output[2].Access = GH_ParamAccess.list;
        Params.Output[3].Access = GH_ParamAccess.list;
      }
      else
      {
        m_first = true;
        Params.Output[0].Access = GH_ParamAccess.item;
        Params.Output[1].Access = GH_ParamAccess.item;
        Params.Output[2].Access = GH_ParamAccess.item;
        Params.Output[3].Access = GH_ParamAccess.item;
      }
      UpdateMessage();
      // Passing true recomputes the solution at once so the outputs follow the new mode.
      ExpireSolution(true);
    }

    private void UpdateMessage()
    {
      // A null message clears the label, so only the first-only mode is shown on the component.
      if (m_first) { Message = "Limit First"; }
      else { Message = null; }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("LimitToFirst", m_first);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The flag is reset before reading, so a file without the key loads with first-only off.
      m_first = false;
      reader.TryGetBoolean("LimitToFirst", ref m_first);
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
