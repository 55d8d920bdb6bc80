/*
 * Builds a box centred on a base plane's origin from three size values along the plane's axes.
 */
using System;
using System.Drawing;

using Rhino;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_CenterBox : GH_Component
  {
    public Component_CenterBox () : base("Center Box", "Box", "Create a box centered on a plane.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddNumberParameter("X", "X", "Size of box in {x} direction.", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Y", "Y", "Size of box in {y} direction.", GH_ParamAccess.item, 1.0);
      pManager.AddNumberParameter("Z", "Z", "Size of box in {z} direction.", GH_ParamAccess.item, 1.0);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBoxParameter("Box", "B", "Resulting box", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Plane plane = Plane.Unset;
      // A NaN here, or any other invalid double that arrives through the inputs, is rejected by
      // the RhinoMath checks below, and the solution ends without output.
      double x = double.NaN;
      double y = double.NaN;
      double z = double.NaN;
      if (!DA.GetData(0, ref plane)) { return; }
      if (!DA.GetData(1, ref x)) { return; }
      if (!DA.GetData(2, ref y)) { return; }
      if (!DA.GetData(3, ref z)) { return; }
      if (!plane.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(x)) { return; }
      if (!RhinoMath.IsValidDouble(y)) { return; }
      if (!RhinoMath.IsValidDouble(z)) { return; }

      // Each value is used as a distance on both sides of the origin, so the box spans twice that
      // amount; with the default 1.0 the box runs from -1 to 1 along each axis, 2 units wide.
      Box box = new Box(plane, new Interval(-x, x), new Interval(-y, y), new Interval(-z, z));
      DA.SetData(0, box);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    public override Guid ComponentGuid { get { return new Guid("{28061AAE-04FB-4cb5-AC45-16F3B66BC0A4}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.PlaneBox_24x24; } }
  }
}
