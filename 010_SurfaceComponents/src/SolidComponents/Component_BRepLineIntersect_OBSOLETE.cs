/*
 * Intersects a Brep with a line, with the limit-to-first choice taken from a boolean third input.
 * It is registered with hidden exposure, so it does not show on the toolbar. SolveInstance fits
 * the line to the Brep's bounding box with Param_Line.LineThroughBox and runs
 * Intersection.CurveBrep at the document tolerance. In first mode it outputs only the first point;
 * otherwise it outputs the full curve and point lists.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BRepLineIntersect_OBSOLETE : GH_Component
  {
    public Component_BRepLineIntersect_OBSOLETE()
      : base("Brep | Line", "BLX", "Solve intersection events for a Brep and a line.", "Intersect", "Mathematical") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Base Brep", GH_ParamAccess.item);
      pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
      // The default of false means an unconnected F input gives the full lists.
      pManager.AddBooleanParameter("First", "F", "Limit to first intersection", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep B = null;
      Line L = Line.Unset;
      bool first = false;
      if (!DA.GetData(0, ref B)) return;
      if (!DA.GetData(1, ref L)) return;
      // The First input has a default, so this fetch normally succeeds even when nothing is
      // connected.
      if (!DA.GetData(2, ref first)) return;

      BoundingBox bb = B.GetBoundingBox(false);
      if (!bb.IsValid) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep bounding box could not be resolved");
        return;
      }

      // The intersection works on the segment fitted to the Brep's bounding box rather than on the
      // input line as drawn.
      Line line = Param_Line.LineThroughBox(L, bb);
      if (!line.IsValid) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line through box operation could not be resolved");
        return;
      }

      Rhino.Geometry.Curve[] crvs;
      Point3d[] pts;
      if (!Intersection.CurveBrep(new LineCurve(line), B, GH_Component.DocumentTolerance(), out crvs, out pts))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      // When First is true, the Curves output gets no data and only the first point is written. If
      // there are no points, the Points output is set to an empty list.
      if (first)
      {
        if (pts == null || pts.Length == 0)
          DA.SetDataList(1, null);
        else
          DA.SetData(1, pts[0]);
      }
      else
      {
        // All overlap curves and points are sent as lists.
        DA.SetDataList(0, crvs);
        DA.SetDataList(1, pts);
      }
    }

    public override Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{FF880808-6DAF-4f6c-88C1-058120AD6BA9}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.BRepLineIntersection_24x24; }
    }
  }
}
