/*
 * Tests whether a {uv} parameter pair lies within the trimmed region of a surface's face, not
 * merely within its parameter domain.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
  public class Component_SurfaceTrimInclusion : GH_Component
  {
    public Component_SurfaceTrimInclusion()
      : base("Point In Trim", "TrimInc", "Test whether a {uv} coordinate is inside the trimmed portion of a surface", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddPointParameter("UV Point", "P", "UV point to test for trim inclusion", GH_ParamAccess.item);

      // The preview is hidden because this input holds parameters, not a location in model space.
      pManager.HideParameter(1);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Inclusion", "I", "Inclusion flag. TRUE if point is inside the trim boundaries.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess iData)
    {
      GH_Surface S = null;
      Point3d P = Point3d.Unset;

      if (!iData.GetData(0, ref S)) return;
      if (!iData.GetData(1, ref P)) return;

      // X is read as u and Y as v, and Z is ignored, so (0.2, 0.4, 9) tests the same as (0.2, 0.4,
      // 0). A uv pair inside the domain but within a trimmed-away hole gives false.
      if (S.IsPointOnFace(P.X, P.Y))
        iData.SetData(0, true);
      else
        iData.SetData(0, false);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F881810B-96DE-4668-A95A-F9A6D683E65C}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.TrimInclusion_24x24; } }
  }
}
