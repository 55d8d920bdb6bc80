/*
 * Finds the point on a surface nearest to a sample point and returns it with its {uv} parameters
 * and the distance to it. The surface arrives wrapped as a Brep face, so the closest point is
 * first found on that Brep. When the hit lands on an edge, loop, trim or vertex instead of the
 * face interior, u and v are recomputed from the face so the uv output still holds face
 * parameters.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public class Component_SurfaceClosestPoint : GH_Component
  {
    public Component_SurfaceClosestPoint()
      : base("Surface Closest Point", "Srf CP", "Find the closest point on a surface.", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Sample point", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Closest point", GH_ParamAccess.item);
      pManager.AddPointParameter("UV Point", "uvP", "{uv} coordinates of closest point", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance between sample point and surface", GH_ParamAccess.item);

      // The uv output holds parameter-space values, so drawing them in the viewport would show
      // points with no meaning in model space.
      pManager.HideParameter(1);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      Point3d P = Point3d.Unset;
      GH_Surface S = null;

      if (!iData.GetData(0, ref P)) return;
      if (!iData.GetData(1, ref S)) return;

      double u = 0;
      double v = 0;
      Vector3d normal = new Vector3d();
      ComponentIndex ci = new ComponentIndex();

      Point3d pt = new Point3d();

      // S.Value is the Brep behind the surface, and a maximum distance of 0.0 sets no limit on the
      // search.
      if (!S.Value.ClosestPoint(P, out pt, out ci, out u, out v, 0.0, out normal))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep.GetClosestPoint failed");
        return;
      }

      // u and v are face parameters only when the hit lies on the face itself, so hits on the
      // boundary are projected back onto the face.
      if (ci.ComponentIndexType == ComponentIndexType.BrepEdge ||
         ci.ComponentIndexType == ComponentIndexType.BrepLoop ||
         ci.ComponentIndexType == ComponentIndexType.BrepTrim ||
         ci.ComponentIndexType == ComponentIndexType.BrepVertex)
      {
        // pt already lies on the face boundary, which sits on the underlying surface, so
        // projecting it finds parameters for essentially the same point.
        if (!S.Face.ClosestPoint(pt, out u, out v))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface.GetClosestPoint failed");
          return;
        }

        // Evaluating the face at the new parameters keeps pt consistent with the uv output.
        pt = S.Face.PointAt(u, v);
      }

      iData.SetData(0, pt);
      // The uv pair is packed into a point with Z = 0; for example, u 0.3 and v 0.7 become (0.3,
      // 0.7, 0).
      iData.SetData(1, new Point3d(u, v, 0));
      iData.SetData(2, P.DistanceTo(pt));
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{4A9E9A8E-0943-4438-B360-129C30F2BB0F}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.SurfaceClosestPoint_24x24; } }
    public override IEnumerable<string> Keywords { get { return new string[] { "CP", "Nearest" }; } }
  }
}
