/*
 * Builds a box from a rectangle's extents in its own plane plus a height interval along that
 * plane's z axis.
 */
using System;
using System.Drawing;

using Rhino;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_BoxRectangle : GH_Component
  {
    public Component_BoxRectangle () : base("Box Rectangle", "BoxRec", "Create a box defined by a rectangle and a height.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddRectangleParameter("Rectangle", "R", "Base rectangle", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Height", "H", "Box height", GH_ParamAccess.item, new Interval(0.0, 10.0));
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Resulting box", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Rectangle3d rec = Rectangle3d.Unset;
      Interval height = Interval.Unset;
      if (!DA.GetData(0, ref rec)) { return; }
      if (!DA.GetData(1, ref height)) { return; }
      if (!rec.IsValid) { return; }
      if (!height.IsValid) { return; }

      Plane plane = rec.Plane;
      // The rectangle's X and Y intervals are already in its plane's coordinates, so they serve
      // directly as box extents.
      Interval x = rec.X;
      Interval y = rec.Y;
      // Height is the z extent measured from the rectangle's plane; the default 0..10 raises the
      // box 10 units above the rectangle.
      DA.SetData(0, new Box(plane, x, y, height));
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{D0A56C9E-2483-45E7-AB98-A450B97F1BC0}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.BoxRectangle_24x24; } }
  }
}
