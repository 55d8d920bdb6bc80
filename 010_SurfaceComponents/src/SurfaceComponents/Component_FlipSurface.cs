/*
 * Grasshopper component that reverses a surface's normals, either always or only when they point
 * away from an optional guide surface. With a guide, DetermineFlipTarget samples the surface on a
 * grid, finds the sample closest to the guide and compares the two normals there. The input is
 * duplicated before any flip, so the upstream value is not modified by it.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_FlipSurface : GH_Component
  {
    public Component_FlipSurface() : base("Flip", "Flip", "Flip the normals of a surface based on local or remote geometry", "Surface", "Util") { }
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Surface to flip", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Guide", "G", "Optional guide surface to match", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Flipped surface", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Result", "R", "Result: True if surface was flipped", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface iSurf = null;
      GH_Surface guide = null;
      if (!DA.GetData(0, ref iSurf))
        return;
      DA.GetData(1, ref guide);

      // With no guide the surface is flipped unconditionally and R reports true.
      if (guide is null)
      {
        iSurf = iSurf.DuplicateSurface();
        iSurf.Value.Flip();
        DA.SetData(0, iSurf);
        DA.SetData(1, true);
        return;
      }

      if (DetermineFlipTarget(iSurf.Face, guide.Face))
      {
        iSurf = iSurf.DuplicateSurface();
        iSurf.Value.Flip();
        DA.SetData(0, iSurf);
        DA.SetData(1, true);
      }
      else
      {
        DA.SetData(0, iSurf);
        DA.SetData(1, false);
      }
    }
    protected bool DetermineFlipTarget(BrepFace target, BrepFace guide)
    {
      var uDom = target.Domain(0);
      var vDom = target.Domain(1);
      var uCount = target.SpanCount(0);
      var vCount = target.SpanCount(1);

      // Each step is one third of the average span width, so every knot span gets about three
      // samples per direction; e.g. a domain of length 6 with 2 spans gives a step of 1 and
      // samples at 0, 1, … 6.
      double uStep = uDom.Length / (3.0 * uCount);
      double vStep = vDom.Length / (3.0 * vCount);
      var minDist = double.MaxValue;
      double tU = double.NaN, tV = double.NaN, gU = double.NaN, gV = double.NaN;
      for (var u = uDom.Min; u <= uDom.Max; u += uStep)
      {
        for (var v = vDom.Min; v <= vDom.Max; v += vStep)
        {
          double uu = 0, vv = 0;

          var point = target.PointAt(u, v);
          if (guide.ClosestPoint(point, out uu, out vv))
          {
            var dist = point.DistanceTo(guide.PointAt(uu, vv));
            if (dist < minDist)
            {
              minDist = dist;
              tU = u;
              tV = v;
              gU = uu;
              gV = vv;
            }
          }
        }
      }

      // A NaN guide parameter means ClosestPoint failed for every sample, so no flip is requested.
      if (double.IsNaN(gU))
        return false;

      var tNormal = target.NormalAt(tU, tV);
      var gNormal = guide.NormalAt(gU, gV);
      // With a 90° tolerance, IsParallelTo returns -1 when the normals point into opposite
      // half-spaces; only then does the target need flipping.
      return tNormal.IsParallelTo(gNormal, Math.PI / 2.0) == -1;
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{C3D1F2B8-8596-4e8d-8861-C28BA8FFB4F4}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.BrepFlipNormals_24x24;
  }
}
