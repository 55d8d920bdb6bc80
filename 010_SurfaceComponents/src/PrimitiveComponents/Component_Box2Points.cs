/*
 * Builds a box oriented to a base plane from two opposite corner points given in world
 * coordinates.
 */
using System;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_Box2Points : GH_Component
  {
    public Component_Box2Points () : base("Box 2Pt", "Box", "Create a box defined by two points.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point A", "A", "First corner", GH_ParamAccess.item);
      pManager.AddPointParameter("Point B", "B", "Second corner", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Resulting box", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Point3d ptA = Point3d.Unset;
      Point3d ptB = Point3d.Unset;
      Plane plane = Plane.Unset;
      if (!DA.GetData(0, ref ptA)) { return; }
      if (!DA.GetData(1, ref ptB)) { return; }
      // The plane input falls back to WorldXY when nothing is connected, which gives a
      // world-aligned box.
      if (!DA.GetData(2, ref plane)) { return; }
      if (!plane.IsValid) { return; }
      if (!ptA.IsValid) { return; }
      if (!ptB.IsValid) { return; }

      Point3d A; Point3d B;
      // Expresses the corners in plane coordinates, so the box edges follow the plane axes rather
      // than the world axes.
      plane.RemapToPlaneSpace(ptA, out A);
      plane.RemapToPlaneSpace(ptB, out B);

      // Math.Min and Math.Max order each interval, so the corners may come in either order; local
      // A (3,0,5) and B (1,2,0) give x 1..3, y 0..2 and z 0..5.
      Interval x = new Interval(Math.Min(A.X, B.X), Math.Max(A.X, B.X));
      Interval y = new Interval(Math.Min(A.Y, B.Y), Math.Max(A.Y, B.Y));
      Interval z = new Interval(Math.Min(A.Z, B.Z), Math.Max(A.Z, B.Z));
      DA.SetData(0, new Box(plane, x, y, z));
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{2A43EF96-8F87-4892-8B94-237A47E8D3CF}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.Box2Pt_24x24; } }
  }
}
