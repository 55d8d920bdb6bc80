/*
 * Intersects a curve with a mesh by first turning the curve into a polyline and then intersecting
 * that polyline with the mesh. The two outputs are parallel lists: each point in X sits at the
 * same index as the face it hit in F.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshCurveIntersect : GH_Component
  {
    public Component_MeshCurveIntersect()
      : base("Mesh | Curve", "MCX", "Mesh Curve intersection", "Intersect", "Physical")
    { }

    public override Guid ComponentGuid => new Guid("{19632848-4B95-4e5e-9E86-B79B47987A46}");

    protected override System.Drawing.Bitmap Icon => Resources.MeshCurveIntersect_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to intersect", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve", "C", "Curve to intersect with", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "X", "Intersection points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Faces", "F", "Intersection face index for each point", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh meshA = null;
      Curve curveB = null;
      DA.GetData(0, ref meshA);
      DA.GetData(1, ref curveB);

      // GetData results are not checked here, so both inputs are tested for null instead.
      if (meshA == null || curveB == null) { return; }

      PolylineCurve pline = null;
      // A curve that already is a polyline is used exactly. Any other curve is approximated using
      // its span count and the document angle and distance tolerances, so intersections on curved
      // input are only as accurate as that approximation.
      if(!curveB.TryGetPolyline(out Polyline pl))
        pline = curveB.ToPolyline(curveB.SpanCount, 100, DocumentAngleTolerance(), DocumentTolerance(), 0, DocumentTolerance(), 0, 0, true);
      else
        pline = new PolylineCurve(pl);
      if (pline == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be converted to a polyline");
        return;
      }

      int[] face_ids;
      Point3d[] pts = Intersection.MeshPolyline(meshA, pline, out face_ids);

      DA.SetDataList(0, pts);
      DA.SetDataList(1, face_ids);
    }
  }
}
