/*
 * Grasshopper component that closes the open boundaries of a Brep in two passes. The first pass
 * uses the planar-hole capper. The second pass takes any naked edge loops that remain and are
 * polylines, builds patches for them with Component_FragmentPatch.FragmentPatch, and joins those
 * patches onto the Brep. It outputs the Brep, the count of caps added and whether the result is
 * solid, after turning the normals outward and splitting kinky faces.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_CapHoles : GH_Component
  {
    public Component_CapHoles() : base("Cap Holes Ex", "CapEx", "Cap as many holes as possible in a Brep.", "Surface", "Util") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager) => pManager.AddBrepParameter("Brep", "B", "Brep to cap", GH_ParamAccess.item);
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Brep", "B", "Capped Brep", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Caps", "C", "Number of caps added", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Solid", "S", "Value indicating whether capped brep is solid", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Brep iBrep = null;
      if (!DA.GetData(0, ref iBrep))
        return;

      // Input that is already solid passes through unchanged with zero caps, and no capping work
      // runs.
      if (iBrep.IsSolid)
      {
        DA.SetData(0, iBrep);
        DA.SetData(1, 0);
        DA.SetData(2, true);
        return;
      }

      var oldFaceCount = iBrep.Faces.Count;
      var planarCap = iBrep.CapPlanarHoles(DocumentTolerance());
      if (!(planarCap is null))
        iBrep = planarCap;

      var newFaceCount = iBrep.Faces.Count;
      // Planar caps are counted as the growth in faces, e.g. 5 faces before and 7 after gives 2;
      // if CapPlanarHoles returned null the Brep is unchanged and the count is 0.
      var numPlanarCaps = newFaceCount - oldFaceCount;
      if (!iBrep.IsSolid)
      {
        // Fragment wires
        var naked = new List<Curve>();
        foreach (var edge in iBrep.Edges)
        {
          if (edge.Valence == EdgeAdjacency.Naked)
            naked.Add(edge);
        }
        if (naked.Count > 0)
        {
          // Naked edges are joined into wires; only wires that convert to a polyline get a patch,
          // and the others are skipped.
          var wires = Curve.JoinCurves(naked);
          if (wires != null && wires.Length > 0)
          {
            foreach (var wire in wires)
            {
              if (wire.TryGetPolyline(out Polyline plwire))
              {
                var patch = Component_FragmentPatch.FragmentPatch(plwire);
                var result = patch is null ? null : Brep.JoinBreps(new Brep[] { iBrep, patch }, 1e-06);
                // A patch counts only when the join yields exactly one Brep; otherwise the current
                // Brep is kept and the next wire is tried against it.
                if (result != null && result.Length == 1)
                {
                  numPlanarCaps++;
                  iBrep = result[0];
                }
              }
            }
          }
        }
      }

      // An inward orientation is flipped so that a closed result has outward normals.
      if (iBrep.SolidOrientation == BrepSolidOrientation.Inward)
        iBrep.Flip();

      iBrep.Faces.SplitKinkyFaces();
      DA.SetData(0, iBrep);
      DA.SetData(1, numPlanarCaps);
      DA.SetData(2, iBrep.IsSolid);
    }
    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{F6409A9C-3D2A-4B14-9F2C-E3C3F2CB72F8}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.CapHoles_24x24;
  }
}
