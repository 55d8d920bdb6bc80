/*
 * Builds a closed volume from a list of boundary surfaces and outputs a single solid. Null
 * boundaries are dropped, and an empty list stops without any message. If Brep.CreateSolid yields
 * nothing, the component warns; when several solids come back, the one with the most faces is
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_CreateSolid : GH_Component
  {
    public Component_CreateSolid()
      : base("Boundary Volume", "BVol", "Create a closed polysurface from boundary surfaces", "Intersect", "Shape")
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{B57BF805-046A-4360-AD76-51AEDDFE9720}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.CreateSolid_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Boundaries", "B", "Boundary surfaces", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Solid", "S", "Solid volume", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var boundaries = new List<Brep>();
      if (!DA.GetDataList(0, boundaries))
        return;
      for (int i = boundaries.Count - 1; i >= 0; i--)
      {
        if (boundaries[i] == null)
          boundaries.RemoveAt(i);
      }
      if (boundaries.Count == 0)
      {
        return;
      }
      var solid = Brep.CreateSolid(boundaries, GH_Component.DocumentTolerance());
      if (solid == null || solid.Length == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Boundaries did not define a valid solid");
        return;
      }

      // bestFaceCount starts at zero, so a candidate needs at least one face to be picked. If none
      // qualifies, bestCandidate stays null and null is written to the output.
      Brep bestCandidate = null;
      int bestFaceCount = 0;
      foreach (var candidate in solid)
      {
        if (candidate == null) { continue; }
        // The strict comparison keeps the first of equal counts, e.g. face counts 6, 10, 10 select
        // the first solid with 10 faces.
        if (candidate.Faces.Count > bestFaceCount)
        {
          bestFaceCount = candidate.Faces.Count;
          bestCandidate = candidate;
        }
      }

      DA.SetData(0, bestCandidate);
    }
  }
}
