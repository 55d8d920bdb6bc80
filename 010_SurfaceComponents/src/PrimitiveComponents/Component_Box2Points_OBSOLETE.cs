/*
 * Builds a world-axis-aligned box from two corner points, and the component is hidden from the
 * toolbar.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_Box2Points_OBSOLETE : GH_Component
  {
    public Component_Box2Points_OBSOLETE () : base("Box 2Pt [OBSOLETE]", "Box", "Create a box defined by two points.", "Surface", "Primitive") { }
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point A", "A", "First corner", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second corner", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Resulting box", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Point3d ptA = Point3d.Unset;
      Point3d ptB = Point3d.Unset;
      if (!DA.GetData(0, ref ptA)) { return; }
      if (!DA.GetData(1, ref ptB)) { return; }
      // Points left as Point3d.Unset fail IsValid, so the solution ends without output.
      if (!ptA.IsValid) { return; }
      if (!ptB.IsValid) { return; }

      // The two points are passed as the minimum and maximum corners of a world-aligned box, with
      // no plane involved; (0,0,0) and (2,1,3) span x 0..2, y 0..1 and z 0..3.
      DA.SetData(0, new BoundingBox(ptA, ptB));
    }

    public override Guid ComponentGuid { get { return new Guid("{9AEF6EB4-98C3-4b0e-B875-1A7CB1BB1038}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.Box2Pt_24x24; } }
  }
}
