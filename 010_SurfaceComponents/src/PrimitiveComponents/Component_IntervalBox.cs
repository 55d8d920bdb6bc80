/*
 * Builds a box on a base plane from three intervals, which become its extents along the plane's x,
 * y and z axes.
 */
using System;
using System.Drawing;

using Rhino;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_IntervalBox : GH_Component
  {
    public Component_IntervalBox () : base("Domain Box", "Box", "Create a box defined by a base plane and size domains.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      // Together the default domains give a 4 by 1 by 0.25 box, centred on the origin in x and y
      // and resting on the plane in z.
      pManager.AddIntervalParameter("X", "X", "Domain of the box in the {x} direction.", GH_ParamAccess.item, new Interval(-2.0, 2.0));
      pManager.AddIntervalParameter("Y", "Y", "Domain of the box in the {y} direction.", GH_ParamAccess.item, new Interval(-0.5, 0.5));
      pManager.AddIntervalParameter("Z", "Z", "Domain of the box in the {z} direction.", GH_ParamAccess.item, new Interval(0.0, 0.25));
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Resulting box", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      Interval x = Interval.Unset;
      Interval y = Interval.Unset;
      Interval z = Interval.Unset;
      if (!DA.GetData(0, ref plane)) { return; }
      if (!DA.GetData(1, ref x)) { return; }
      if (!DA.GetData(2, ref y)) { return; }
      if (!DA.GetData(3, ref z)) { return; }
      // Every input must pass IsValid, or the component outputs nothing.
      if (!plane.IsValid) { return; }
      if (!x.IsValid) { return; }
      if (!y.IsValid) { return; }
      if (!z.IsValid) { return; }

      // The intervals are passed unchanged, so they can place the box away from the plane origin;
      // an X of 5..7 puts it between 5 and 7 units along plane.XAxis.
      Box box = new Box(plane, x, y, z);
      DA.SetData(0, box);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{79AA7F47-397C-4d3f-9761-AAF421BB7F5F}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.BoxInterval_24x24; } }
  }
}
