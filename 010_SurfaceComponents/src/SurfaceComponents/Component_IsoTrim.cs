/*
 * Cuts a rectangular piece out of a surface's parameter space and outputs it as a new surface.
 * Limit clamps the requested UV interval to the surface's own domain. If either clamped direction
 * has collapsed to a width under 1e-8, the request is rejected with a warning; otherwise
 * Surface.Trim is called with the clamped intervals.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_IsoTrim : GH_Component
  {
    public Component_IsoTrim()
      : base("Isotrim", "SubSrf",
        "Extract an isoparametric subset of a surface.",
        "Surface", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddInterval2DParameter("Domain", "D", "Domain of subset", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Subset of base surface", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface ghbase = null;
      UVInterval uvsubset = new UVInterval(Interval.Unset, Interval.Unset);

      if (!DA.GetData(0, ref ghbase))
        return;
      if (!DA.GetData(1, ref uvsubset))
        return;

      // An invalid interval produces no output and no message.
      if (!uvsubset.IsValid)
        return;

      Surface surface = ghbase.Face;
      double umin = surface.Domain(0).Min, umax = surface.Domain(0).Max;
      double vmin = surface.Domain(1).Min, vmax = surface.Domain(1).Max;
      double u0 = uvsubset.U.Min, u1 = uvsubset.U.Max;
      double v0 = uvsubset.V.Min, v1 = uvsubset.V.Max;

      // Example: with a U domain of [0, 10] and a requested U of [-2, 3], u0 becomes 0 and u1
      // stays 3.
      Limit(ref u0, umin, umax);
      Limit(ref u1, umin, umax);
      Limit(ref v0, vmin, vmax);
      Limit(ref v1, vmin, vmax);

      const double eps = 1e-8;

      // A request lying wholly outside the domain, such as U [12, 15] on [0, 10], clamps both ends
      // to 10 and reaches this check with zero width.
      if ((u1 - u0) < eps)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Subsurface is invalid because the trimming U-domain is singular.");
        return;
      }

      if ((v1 - v0) < eps)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Subsurface is invalid because the trimming V-domain is singular.");
        return;
      }

      if (u0 > (umax + eps))
        return;
      if (u1 < (umin - eps))
        return;

      if (v0 > (vmax + eps))
        return;
      if (v1 < (vmin - eps))
        return;

      Interval u_int = new Interval(u0, u1);
      Interval v_int = new Interval(v0, v1);
      Surface result = surface.Trim(u_int, v_int);
      DA.SetData(0, result);
    }

    /// <summary>
    /// Clamps v into [min, max] by first taking the smaller of v and max, then the larger of that
    /// and min; if min exceeds max the result is min.
    /// </summary>
    protected void Limit(ref double v, double min, double max)
    {
      v = Math.Min(v, max);
      v = Math.Max(v, min);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{6A9CCAAB-1B03-484e-BBDA-BE9C81584A66}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::SurfaceComponents.Resources.SubSurface_24x24; }
    }
  }
}
