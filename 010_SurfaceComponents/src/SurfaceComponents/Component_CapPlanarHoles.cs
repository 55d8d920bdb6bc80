/*
 * Grasshopper component that caps the planar holes of a Brep with CapPlanarHoles at document
 * tolerance. Solid input is returned untouched, and an error is reported when capping returns
 * null. Otherwise the result is oriented outward and its kinky faces are split.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_CapPlanarHoles : GH_Component
  {
    public Component_CapPlanarHoles() : base("Cap Holes", "Cap", "Cap all planar holes in a Brep.", "Surface", "Util") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager) => pManager.AddBrepParameter("Brep", "B", "Brep to cap", GH_ParamAccess.item);
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Capped Brep", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep iBrep = null;
      if (!DA.GetData(0, ref iBrep))
        return;

      // Solid input is returned as is, so capping only runs on an open Brep.
      if (iBrep.IsSolid)
      {
        DA.SetData(0, iBrep);
        return;
      }

      Brep oBrep = iBrep.CapPlanarHoles(DocumentTolerance());
      if (oBrep is null)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Capping algorithm failed to return a result.");
        return;
      }

      // The flip makes a closed result face outward; SplitKinkyFaces then breaks faces at creases.
      if (oBrep.SolidOrientation == BrepSolidOrientation.Inward)
        oBrep.Flip();

      oBrep.Faces.SplitKinkyFaces();
      DA.SetData(0, oBrep);
    }
    public override GH_Exposure Exposure => GH_Exposure.tertiary;
    public override Guid ComponentGuid => new Guid("{B648D933-DDEA-4e75-834C-8F6F3793E311}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.CapPlanarHoles_24x24;
  }
}
