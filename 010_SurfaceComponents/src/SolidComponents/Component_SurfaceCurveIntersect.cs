/*
 * Intersects one surface with one curve through the Brep form of the surface. It outputs overlap
 * curves and intersection points, and for every point it also outputs the surface uv and normal
 * and the curve parameter and tangent. Those values are found again by closest-point queries on
 * the face and on the curve.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_SurfaceCurveIntersect : GH_Component
  {
    public Component_SurfaceCurveIntersect()
      : base("Surface | Curve", "SCX", "Solve intersection events for a surface and a curve.", "Intersect", "Physical")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve", "C", "Intersection curve", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curves", "C", "Intersection overlap curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Intersection points", GH_ParamAccess.list);
      pManager.AddPointParameter("UV Points", "uv", "Surface {uv} coordinates at intersection events", GH_ParamAccess.list);
      pManager.AddVectorParameter("Normals", "N", "Surface normal vector at intersection events", GH_ParamAccess.list);
      pManager.AddNumberParameter("Parameters", "t", "Curve parameter at intersection events", GH_ParamAccess.list);
      pManager.AddVectorParameter("Tangents", "T", "Curve tangent vector at intersection events", GH_ParamAccess.list);
      pManager.HideParameter(2);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface brep = null;
      Curve crv = null;


      if (!DA.GetData(0, ref brep)) { return; }
      if (!DA.GetData(1, ref crv)) { return; }

      Curve[] events;
      Point3d[] points;

      // The surface is passed as its Brep, and the document tolerance controls both the point and
      // the overlap-curve results.
      if (!Intersection.CurveBrep(crv, brep.Value, DocumentTolerance(), out events, out points))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Intersection failed");
        return;
      }

      // Overlap curves and points are set before the per-point data, so they still appear when
      // there are no points.
      DA.SetDataList(0, events);
      DA.SetDataList(1, points);

      // With no intersection points, outputs 2 to 5 are never set and stay empty.
      if (points != null && points.Length > 0)
      {
        List<GH_Point> uv = new List<GH_Point>();
        List<GH_Vector> n = new List<GH_Vector>();
        List<GH_Number> t = new List<GH_Number>();
        List<GH_Vector> T = new List<GH_Vector>();
        for (int i = 0; i <= points.Length - 1; i++)
        {
          double uu = 0;
          double vv = 0;
          double tt = 0;
          // The uv and the curve parameter are recovered by closest-point projection onto the face
          // and the curve, so they match each point only to within the intersection tolerance.
          brep.Face.ClosestPoint(points[i], out uu, out vv);
          crv.ClosestPoint(points[i], out tt);
          // The uv pair is packed into a point as (u, v, 0) so it can travel through a point
          // output.
          uv.Add(new GH_Point(new Point3d(uu, vv, 0)));
          n.Add(new GH_Vector(brep.Face.NormalAt(uu, vv)));
          t.Add(new GH_Number(tt));
          // The tangent is evaluated at the recovered parameter tt, so it is taken exactly where
          // the curve passes the surface.
          T.Add(new GH_Vector(crv.TangentAt(tt)));
        }
        DA.SetDataList(2, uv);
        DA.SetDataList(3, n);
        DA.SetDataList(4, t);
        DA.SetDataList(5, T);
      }

    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{68546DD0-AA82-471c-87E9-81CB16AC50ED}"); }
    }

    protected override Bitmap Icon
    {
      get { return Resources.SurfaceCurveIntersection_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
  }
}
