/*
 * Merges a list of meshes into one by appending each non-null entry in list order, so the result
 * holds every input's vertices and faces. An empty list, an all-null list or meshes without
 * vertices leave the output empty.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents { 
  public class Component_MeshJoin : GH_Component {
    public Component_MeshJoin() : base("Mesh Join", "MJoin", "Join a set of meshes into a single mesh", "Mesh", "Util") { }

    protected override System.Drawing.Bitmap Icon {
      get { return Resources.MeshJoin_24x24; }
    }

    public override Guid ComponentGuid {
      get { return new Guid("{4BC9DBBF-FEC8-4348-A3AF-E33E7EDC8E7B}"); }
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.secondary; }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddMeshParameter("Meshes", "M", "Meshes to join", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.AddMeshParameter("Mesh", "M", "Mesh join result", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      List<Mesh> m = new List<Mesh>();
      // GetDataList fails when the input has no data, and then nothing is output.
      if (!DA.GetDataList(0, m)) return;

      Mesh result = new Mesh();

      for (int i = 0; i < m.Count; i++) {
        if (m[i] == null) continue;
        result.Append(m[i]);
      }

      // When every entry was null or had no vertices, no mesh is set at all rather than an empty
      // one.
      if (result.Vertices.Count == 0) return;

      DA.SetData(0, result);
    }
  }
}
