/*
 * Builds a straight segment from two input points, once per solve. SolveInstance reads both points
 * and stops the solve if either is missing or invalid. Otherwise it writes Line(A, B) to the
 * single output.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Line : GH_Component
  {
    public Component_Line()
      : base("Line", "Ln",
        "Create a line between two points.",
        "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Start Point", "A", "Line start point", GH_ParamAccess.item);
      pManager.AddPointParameter("End Point", "B", "Line end point", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Line segment", GH_ParamAccess.item);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Point3d ptA = Point3d.Unset;
      Point3d ptB = Point3d.Unset;

      if (!DA.GetData(0, ref ptA)) return;
      if (!DA.GetData(1, ref ptB)) return;
      // Rejects unset or otherwise invalid points, so the output stays empty instead of holding a
      // degenerate line.
      if (!ptA.IsValid) return;
      if (!ptB.IsValid) return;
      DA.SetData(0, new Line(ptA, ptB));
    }


    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.LineAB_24x24; }
    }
    public override Guid ComponentGuid
    {
      // Grasshopper stores this id in saved definitions, so changing it breaks existing files.
      get { return new Guid("{4C4E56EB-2F04-43f9-95A3-CC46A14F495A}"); }
    }
  }
}
