/*
 * Fits a sphere to four points and outputs its center, its radius and the sphere surface. All four
 * points must be supplied and valid before the fit is tried. If the fitted sphere comes back
 * invalid, the component reports an error and writes no outputs. The input descriptions require
 * the points not to be coincident, colinear or coplanar, because such sets define no unique
 * sphere.
 */
using System;
using System.Linq;
using System.Drawing;

using Rhino;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.PrimitiveComponents
{
  public class Component_Sphere4Pt : GH_Component
  {
    public Component_Sphere4Pt () : base("Sphere 4Pt", "Sph4Pt", "Create a spherical surface from 4 points.", "Surface", "Primitive") { }
    protected override void RegisterInputParams (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point 1", "P1", "First point", GH_ParamAccess.item);
      pManager.AddPointParameter("Point 2", "P2", "Second point (cannot be coincident with P1)", GH_ParamAccess.item);
      pManager.AddPointParameter("Point 3", "P3", "Third point (cannot be colinear with P1 & P2)", GH_ParamAccess.item);
      pManager.AddPointParameter("Point 4", "P4", "Fourth point (cannot be coplanar with P1, P2 & P3)", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Center", "C", "Center of sphere", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Radius of sphere", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Sphere", "S", "Sphere fitted to P1~P4", GH_ParamAccess.item);
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      Point3d pt1 = Point3d.Unset;
      Point3d pt2 = Point3d.Unset;
      Point3d pt3 = Point3d.Unset;
      Point3d pt4 = Point3d.Unset;

      if (!DA.GetData(0, ref pt1)) { return; }
      if (!DA.GetData(1, ref pt2)) { return; }
      if (!DA.GetData(2, ref pt3)) { return; }
      if (!DA.GetData(3, ref pt4)) { return; }
      if (!pt1.IsValid) { return; }
      if (!pt2.IsValid) { return; }
      if (!pt3.IsValid) { return; }
      if (!pt4.IsValid) { return; }

      // fit sphere to 4 points.
      Point3d[] ptArray = new Point3d[] { pt1, pt2, pt3, pt4 };
      // Points lying exactly on one sphere, such as (1,0,0), (-1,0,0), (0,1,0) and (0,0,1), should
      // give center (0,0,0) and radius 1.
      Sphere sphere = Sphere.FitSphereToPoints(ptArray);
      // All three outputs are written together, and only when the fit is valid, so they always
      // describe the same sphere.
      if (sphere.IsValid)
      {
        DA.SetData(0, sphere.Center);
        DA.SetData(1, sphere.Radius);
        DA.SetData(2, sphere);
      } else
      {
        // An error-level message marks the component as failed for this iteration, and its outputs
        // stay empty.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sphere could not be fitted to points");
      }
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{B083C06D-9A71-4f40-B354-1D80BBA1E858}"); } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.Sphere4Pt_24x24; } }
  }
}
