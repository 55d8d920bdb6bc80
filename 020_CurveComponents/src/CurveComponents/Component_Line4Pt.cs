/*
 * Builds a segment on a guide line between the projections of two points onto it. SolveInstance
 * reads and validates the guide and both points, finds each point's closest point on the guide and
 * writes the line between them. The output runs from A's projection to B's, so it can point
 * against the guide's own direction.
 */
using System;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Line4Pt : GH_Component
  {
    public Component_Line4Pt()
      : base("Line 4Pt", "Ln4Pt",
        "Create a line from four points.",
        "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Guide line.", GH_ParamAccess.item);
      pManager.AddPointParameter("Point A", "A", "First point to project onto the guide.", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second point to project onto the guide.", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Line segment between A and B", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {

      Line guide = Line.Unset;
      Point3d ptA = Point3d.Unset;
      Point3d ptB = Point3d.Unset;

      if (!DA.GetData(0, ref guide)) return;
      if (!DA.GetData(1, ref ptA))   return;
      if (!DA.GetData(2, ref ptB))   return;
      if (!guide.IsValid) return;
      if (!ptA.IsValid) return;
      if (!ptB.IsValid) return;

      // Passing false projects onto the unbounded line, so points beyond the guide's ends still
      // land on its extension; e.g. guide (0,0,0)-(10,0,0) and A at (15,3,0) give (15,0,0).
      Point3d cpA = guide.ClosestPoint(ptA, false);
      Point3d cpB = guide.ClosestPoint(ptB, false);

      DA.SetData(0, new Line(cpA, cpB));

    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.Line2Pt_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{B9FDE5FA-D654-4306-8EE1-6B69E6757604}"); }
    }
  }
}
