/*
 * Cuts a mesh with a single plane and outputs the resulting section polylines. SolveInstance
 * fetches the mesh and plane and returns early on an invalid plane. It passes the result of
 * Intersection.MeshPlane straight to the list output.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_MeshSection : GH_Component
  {
    public Component_MeshSection()
      : base("Mesh | Plane", "Sec", "Solve intersection events for a Mesh and a Plane (otherwise known as section).", "Intersect", "Mathematical") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Base Mesh", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Section plane", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Section polylines", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      Plane pp = Plane.Unset;
      if (!DA.GetData(0, ref mesh)) return;
      if (!DA.GetData(1, ref pp)) return;
      // An invalid plane stops the solve without any message, leaving the output empty.
      if (!pp.IsValid) return;
      Polyline[] plines = Rhino.Geometry.Intersect.Intersection.MeshPlane(mesh, pp);
      // The polyline array is passed through without wrapping or joining. Each polyline from
      // MeshPlane becomes one list item.
      DA.SetDataList(0, plines);
    }

    public override Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{3B1AE469-0E9B-461d-8C30-FA5A7DE8B7A9}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.MeshSection_24x24; }
    }
  }
}
