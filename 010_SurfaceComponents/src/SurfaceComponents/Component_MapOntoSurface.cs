/*
 * Grasshopper component that transfers a curve from one surface to another by remapping its NURBS
 * control points. SourceCoordinates expresses each point as normalized u and v on the source's
 * first face plus a signed distance along the normal. TargetCoordinates then rebuilds a point at
 * the same normalized parameters on the target's first face and offsets it along that face's
 * normal by the same distance.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_MapOntoSurface : GH_Component
  {
    public Component_MapOntoSurface() : base("Map to Surface", "Map Srf", "Map a curve onto a surface via control points.", "Transform", "Morph") { }
    public override Guid ComponentGuid => new Guid("{FC5B7D12-7247-4de0-81BC-9B2C2F8F72F6}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.MapOntoSurface_24x24;
    public override GH_Exposure Exposure => GH_Exposure.tertiary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to map", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Source", "S", "Base surface for initial coordinate space", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Target", "T", "Surface for target coordinate space", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.AddCurveParameter("Curve", "C", "Mapped curve", GH_ParamAccess.item);
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Brep bSrc = null, bTgt = null;

      if (!DA.GetData(0, ref crv))
        return;
      if (!DA.GetData(1, ref bSrc))
        return;
      if (!DA.GetData(2, ref bTgt))
        return;

      var nc = crv.ToNurbsCurve();
      // Only the control points move, so the result approximates the mapped curve rather than
      // lying exactly on the target surface.
      for (int i = 0; i <= nc.Points.Count - 1; i++)
      {
        var cp = nc.Points[i];
        var crd = SourceCoordinates(bSrc.Faces[0], cp.Location);
        cp.Location = TargetCoordinates(bTgt.Faces[0], crd);
        nc.Points[i] = cp;
      }

      DA.SetData(0, nc);
    }
    private Point3d SourceCoordinates(Surface srf, Point3d pt)
    {
      double u = 0.0, v = 0.0, d = 0.0;
      if (!srf.ClosestPoint(pt, out u, out v))
        return Point3d.Unset;

      var surfacePoint = srf.PointAt(u, v);
      var surfaceNormal = srf.NormalAt(u, v);

      d = pt.DistanceTo(surfacePoint);
      // The distance is signed and is negative when the point lies behind the surface normal; e.g.
      // a point 2 units below the surface gives Z = -2. Near-zero distances skip the direction
      // test, because the direction there is undefined.
      if (d > 0.000000000001)
      {
        if ((pt - surfacePoint).IsParallelTo(surfaceNormal, Math.PI / 2.0) < 0)
          d *= -1.0;
      }

      // The parameters become 0..1 fractions, so the source and target domains need not match.
      u = srf.Domain(0).NormalizedParameterAt(u);
      v = srf.Domain(1).NormalizedParameterAt(v);
      return new Point3d(u, v, d);
    }
    private Point3d TargetCoordinates(Surface srf, Point3d crd)
    {
      var u = crd.X;
      var v = crd.Y;
      // The fractions are expanded back into the target's own domain before evaluating the point
      // and normal.
      u = srf.Domain(0).ParameterAt(u);
      v = srf.Domain(1).ParameterAt(v);
      var point = srf.PointAt(u, v);
      var normal = srf.NormalAt(u, v);
      point += normal * crd.Z;
      return point;
    }
  }
}
