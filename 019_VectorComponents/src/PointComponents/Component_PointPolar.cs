using System;
using System.Drawing;
using System.ComponentModel;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
  /// <summary>
  /// Create a point from polar coordinates in some orientation plane
  /// </summary>
  public class Component_PointPolar : GH_Component
  {
    /// <summary>
    /// Each implementation of GH_Component must provide a public
    /// constructor without any arguments.
    /// Category represents the Tab in which the component will appear,
    /// Subcategory the panel. If you use non-existing tab or panel names,
    /// new tabs/panels will automatically be created.
    /// </summary>
    public Component_PointPolar()
      : base("Point Polar", "Pt",
        "Create a point from polar {phi,theta,offset} coordinates.", 
        "Vector", "Point")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter("Base plane", "P", "Plane defining polar coordinate space", GH_ParamAccess.item, Plane.WorldXY);
      pManager.AddAngleParameter("XY angle", "xy", "Angle in radians for P(x,y) rotation", GH_ParamAccess.item, 0);
      pManager.AddAngleParameter("Z angle", "z", "Angle in radians for P(z) rotation", GH_ParamAccess.item, 0);
      pManager.AddNumberParameter("Offset", "d", "Offset distance for point", GH_ParamAccess.item, 1);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "Pt", "Polar point coordinate", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Plane p = Plane.Unset;
      double phi = double.NaN;
      double theta = double.NaN;
      double offset = double.NaN;

      if (!DA.GetData(0, ref p)) { return; }
      // Input 1, the XY angle, is read into theta and input 2, the Z angle, into phi. So theta is
      // the angle around the z-axis and phi is the elevation above the XY plane.
      if (!DA.GetData(1, ref theta)) { return; }
      if (!DA.GetData(2, ref phi)) { return; }
      if (!DA.GetData(3, ref offset)) { return; }

      if (!p.IsValid) { return; }
      if (!RhinoMath.IsValidDouble(phi)) { return; }
      if (!RhinoMath.IsValidDouble(theta)) { return; }
      if (!RhinoMath.IsValidDouble(offset)) { return; }

      // Unoriented polar point
      Point3d point = new Point3d(
        offset * Math.Cos(theta) * Math.Cos(phi),
        offset * Math.Sin(theta) * Math.Cos(phi),
        offset * Math.Sin(phi));

      // Reorient
      Transform xform = Transform.ChangeBasis(p, Plane.WorldXY);
      point.Transform(xform);

      DA.SetData(0, point);
    }

    /// <summary>
    /// The Exposure property controls where in the panel a component icon 
    /// will appear. There are seven possible locations (primary to septenary), 
    /// each of which can be combined with the GH_Exposure.obscure flag, which 
    /// ensures the component will only be visible on panel dropdowns.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return global::VectorComponents.Resources.PolarPoint_24x24;
      }
    }

    /// <summary>
    /// Each component must have a unique Guid to identify it. 
    /// It is vital this Guid doesn't change otherwise old ghx files 
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{A435F5C8-28A2-43e8-A52A-0B6E73C2E300}"); }
    }
  }
}
