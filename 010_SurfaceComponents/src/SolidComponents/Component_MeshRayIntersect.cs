/*
 * Shoots a ray from a point along a direction into a mesh and reports the first hit point and a
 * hit flag. SolveInstance checks the point and direction, builds a Ray3d and calls
 * Intersection.MeshRay. The returned ray parameter decides the outputs: a usable value gives the
 * point on the ray at that parameter and true, otherwise no point and false.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_MeshRayIntersect : GH_Component
  {
    public Component_MeshRayIntersect()
      : base("Mesh | Ray", "MeshRay", "Intersect a mesh with a semi-infinite ray", "Intersect", "Mathematical") { }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.MeshRayIntersect_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{4C02A168-9ABA-4f42-8951-2719F24D391F}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to intersect", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Ray start point", GH_ParamAccess.item);
      pManager.AddVectorParameter("Direction", "D", "Ray direction", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "X", "First intersection point", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Hit", "H", "Boolean indicating hit or miss", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      Point3d pt = Point3d.Unset;
      Vector3d dir = Vector3d.Unset;
      if (!DA.GetData(0, ref mesh)) return;
      if (!DA.GetData(1, ref pt)) return;
      if (!DA.GetData(2, ref dir)) return;
      // Invalid points or directions end the solve quietly with no outputs. A zero direction is
      // reported as an error, because it cannot define a ray.
      if (!pt.IsValid) return;
      if (!dir.IsValid) return;
      if (dir.IsZero)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Direction cannot be a zero-length vector");
        return;
      }

      Ray3d ray = new Ray3d(pt, dir);
      double tt = Rhino.Geometry.Intersect.Intersection.MeshRay(mesh, ray);
      // MeshRay returns a negative parameter when nothing is hit. A non-finite value is also
      // treated as a miss, so the Point output gets null and Hit gets false.
      if (tt < 0.0 || !Rhino.RhinoMath.IsValidDouble(tt))
      {
        DA.SetData(0, null);
        DA.SetData(1, false);
      }
      else
      {
        // The point is found by evaluating the ray at the returned parameter, so it is measured
        // from pt along dir.
        DA.SetData(0, ray.PointAt(tt));
        DA.SetData(1, true);
      }
    }
  }
}
