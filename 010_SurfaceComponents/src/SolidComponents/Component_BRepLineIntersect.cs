/*
 * Intersects a Brep with a line and outputs the overlap curves and intersection points.
 * SolveInstance fetches both inputs, takes the Brep's bounding box, and has
 * Param_Line.LineThroughBox fit the input line to that box. It then runs Intersection.CurveBrep at
 * the document tolerance. The private m_first flag picks the output form. The context menu toggles
 * it and switches both outputs between item and list access. Write and Read store the flag under
 * "LimitToFirst", and UpdateMessage shows it on the component.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BRepLineIntersect : GH_Component
  {
    public Component_BRepLineIntersect()
      : base("Brep | Line", "BLX", "Solve intersection events for a Brep and a line.", "Intersect", "Mathematical")
    {
      // Sets the initial message to match m_first, which always starts false here. Read refreshes
      // this label after restoring the flag.
      UpdateMessage();
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{ED0742F9-6647-4d95-9DFD-9AD17080AE9C}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BRepLineIntersection_24x24; }
    }

    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
      pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep brep = null;
      Line line = Line.Unset;
      // Both inputs are required; if either cannot be fetched, the solve returns before any output
      // is set.
      if (!DA.GetData(0, ref brep)) return;
      if (!DA.GetData(1, ref line)) return;

      // Passing false asks for the quick bounding box, which only has to enclose the Brep so the
      // line can be fitted to it.
      BoundingBox bb = brep.GetBoundingBox(false);
      if (!bb.IsValid) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep bounding box could not be resolved");
        return;
      }

      // The curve handed to the intersection is the segment LineThroughBox returns for this box,
      // not the input line as given; an invalid result stops the solve with an error.
      Line l = Param_Line.LineThroughBox(line, bb);
      if (!l.IsValid) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line through box operation could not be resolved");
        return;
      }

      Rhino.Geometry.Curve[] crvs;
      Point3d[] pts;
      // CurveBrep fills crvs with overlap segments and pts with point hits; a false return is
      // reported as an error and leaves the outputs unset.
      if (!Intersection.CurveBrep(new LineCurve(l), brep, GH_Component.DocumentTolerance(), out crvs, out pts))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      // In limit-first mode the outputs have item access, so only element 0 of each array is sent;
      // an empty or null array leaves that output without data.
      if (m_first)
      {
        if (crvs != null && crvs.Length > 0)
          DA.SetData(0, crvs[0]);

        if (pts != null && pts.Length > 0)
          DA.SetData(1, pts[0]);
      }
      else
      {
        // List mode passes the full arrays straight through, so every overlap curve and point
        // reaches the outputs.
        DA.SetDataList(0, crvs);
        DA.SetDataList(1, pts);
      }
    }

    #region menu overrides
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      // The menu check mark mirrors m_first, so the menu always reflects the current mode when it
      // opens.
      var item = GH_DocumentObject.Menu_AppendItem(menu, "Limit To First", Menu_LimitFirstClicked, true, m_first);
      item.ToolTipText = "When checked, only the first intersection is considered";
    }

    /// <summary>
    /// Starts false, so new components output full lists; it is changed only by the menu handler
    /// and by Read.
    /// </summary>
    private bool m_first = false;
    private void Menu_LimitFirstClicked(System.Object sender, EventArgs e)
    {
      // Toggle LimitToFirst
      RecordUndoEvent("Limit First");
      // The access switch has to match the mode, because item mode sends single values with
      // SetData while list mode uses SetDataList.
      if (m_first)
      {
        // Change m_first from Yes to No
        m_first = false;
        this.Params.Output[0].Access = GH_ParamAccess.list;
        this.Params.Output[1].Access = GH_ParamAccess.list;
      }
      else
      {
        // Change m_first from No to Yes
        m_first = true;
        this.Params.Output[0].Access = GH_ParamAccess.item;
        this.Params.Output[1].Access = GH_ParamAccess.item;
      }
      UpdateMessage();
      // Passing true expires the solution and asks for a recompute, so the outputs are rebuilt in
      // the new mode at once.
      this.ExpireSolution(true);
    }

    private void UpdateMessage()
    {
      if (m_first)
        this.Message = "Limit First";
      else
        this.Message = null;
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("LimitToFirst", m_first);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Resetting first means a file without the "LimitToFirst" key loads in list mode instead of
      // keeping whatever value the instance had before.
      m_first = false;
      reader.TryGetBoolean("LimitToFirst", ref m_first);
      UpdateMessage();
      return base.Read(reader);
    }
    #endregion
  }
}
