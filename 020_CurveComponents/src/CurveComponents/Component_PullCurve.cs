/*
 * Pulls one curve onto a surface and outputs a single curve. The surface input is read as a Brep
 * and only its first face is used. RhinoCommon returns the pulled pieces as an array: a single
 * piece is output directly, and several pieces are joined first. If the pull produces nothing, the
 * output stays empty.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_PullCurve : GH_Component
  {
    public Component_PullCurve() : base("Pull Curve", "Pull", "Pull a curve onto a surface.", "Curve", "Util") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to pull", GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Surface", "S", "Surface that pulls", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve pulled onto the surface", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve c = null;
      Brep s = null;

      if (!DA.GetData(0, ref c)) { return; }
      if (!DA.GetData(1, ref s)) { return; }

      // The pull uses the document tolerance, and every face after index 0 is ignored.
      Curve[] pulleds = Curve.PullToBrepFace(c, s.Faces[0], Grasshopper.Kernel.GH_Component.DocumentTolerance());
      if (pulleds == null || pulleds.Length == 0)
      {
        return;
      }
      if (pulleds.Length == 1)
      {
        DA.SetData(0, pulleds[0]);
        return;
      }

      // Joining uses twice the pull tolerance so small gaps between pulled pieces close. Only the
      // first joined curve is output, and if joining yields nothing the first raw piece is output
      // instead.
      Curve[] joins = Curve.JoinCurves(pulleds, Grasshopper.Kernel.GH_Component.DocumentTolerance() * 2.0, false);
      if (joins == null || joins.Length == 0)
      {
        DA.SetData(0, pulleds[0]);
        return;
      }

      DA.SetData(0, joins[0]);
    }
    public override GH_Exposure Exposure
    {
      get
      {
        // Places the component in the third toolbar section, hidden unless obscure components are
        // shown.
        return GH_Exposure.tertiary | GH_Exposure.obscure;
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{6B5812F5-BB36-4d74-97FC-5A1F2F77452D}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.PullCurve_24x24;
      }
    }
  }
}
