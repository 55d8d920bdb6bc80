/*
 * Builds a segment along a guide line between the points where the guide crosses two planes.
 * SolveInstance reads the guide and both planes and rejects invalid ones. It intersects the
 * guide's unbounded extension with each plane to get line parameters, then writes the segment
 * between the points at those parameters. A plane parallel to the guide stops the solve with an
 * error naming that plane.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_Line2Plane : GH_Component
  {
    public Component_Line2Plane()
      : base("Line 2Plane", "Ln2Pl",
        "Create a line between two planes.",
        "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Guide line.", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane A", "A", "First plane to intersect with the guide.", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane B", "B", "Second plane to intersect with the guide.", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Line segment between A and B", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {

      Line guide = Line.Unset;
      Plane pA = Plane.Unset;
      Plane pB = Plane.Unset;

      if (!DA.GetData(0, ref guide)) return;
      if (!DA.GetData(1, ref pA)) return;
      if (!DA.GetData(2, ref pB)) return;
      if (!guide.IsValid) return;
      if (!pA.IsValid) return;
      if (!pB.IsValid) return;

      double paramA = Double.NaN;
      double paramB = Double.NaN;

      // LinePlane fails when the guide is parallel to the plane; the parameter it returns is on
      // the unbounded line, so it can fall outside 0..1.
      if (!Intersection.LinePlane(guide, pA, out paramA)) 
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Guide does not intersect with plane A");
        return;
      }

      if (!Intersection.LinePlane(guide, pB, out paramB)) 
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Guide does not intersect with plane B");
        return;
      }

      // Example: a guide from (0,0,0) to (0,0,10) with planes at z=5 and z=20 gives parameters 0.5
      // and 2, so the result runs from (0,0,5) to (0,0,20), past the guide's end.
      Point3d cpA = guide.PointAt(paramA);
      Point3d cpB = guide.PointAt(paramB);

      DA.SetData(0, new Line(cpA, cpB));

    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary|GH_Exposure.obscure; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.Line2Pl_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{510C4A63-B9BF-42e7-9D07-9D71290264DA}"); }
    }
  }
}
