/*
 * Tests one point against a Brep and outputs whether it lies inside, using the document's absolute
 * tolerance. The strict flag decides whether a point lying on the Brep's surface counts as inside.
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
  public class Component_BrepVolumeInclusion : GH_Component
  {
    public Component_BrepVolumeInclusion()
      : base("Point In Brep", "BrepInc", "Test whether a point is inside a closed brep", "Surface", "Analysis") { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Brep for inclusion test", GH_ParamAccess.item);
      pManager.AddPointParameter("Point", "P", "Point for inclusion test", GH_ParamAccess.item);
      // This input defaults to false, so it may be left unconnected, and points on the boundary
      // then count as inside.
      pManager.AddBooleanParameter("Strict", "S", "If true, then the inclusion is strict", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Inside", "I", "True if point is on the inside of the Brep.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep        B = null;
      Point3d     P = Point3d.Unset;
      
      if (!DA.GetData(0, ref B)) return;
      if (!DA.GetData(1, ref P)) return;

      bool strict = false;
      if (!DA.GetData(2, ref strict)) return;

      // The Brep is not checked for being solid here. With strict false, a point within tolerance
      // of the skin counts as inside; with strict true, it counts as outside.
      if (B.IsPointInside(P, GH_Component.DocumentTolerance(), strict))
        DA.SetData(0, true);
      else
        DA.SetData(0, false);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E03561F8-0E66-41d3-AFDE-62049F152443}"); }
    }

    protected override System.Drawing.Bitmap Icon { get { return global::SurfaceComponents.Resources.BrepInclusion_24x24; } }
  }
}
