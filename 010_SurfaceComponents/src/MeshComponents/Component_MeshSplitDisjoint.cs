/*
 * Splits one mesh into its pieces that share no connections and outputs each piece as its own
 * mesh. A missing or null mesh ends solving. When the split yields nothing, null is handed to the
 * output list.
 */
using System;
using System.Drawing;

using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel;

namespace SurfaceComponents.MeshComponents {
  public class Component_MeshSplitDisjoint : GH_Component {
    public Component_MeshSplitDisjoint() : base("Disjoint Mesh", "Disjoint", "Split a mesh into disjoint pieces.", "Mesh", "Util") { }

    protected override System.Drawing.Bitmap Icon {
      get { return Resources.MeshSplitDisjoint_24x24; }
    }

    public override Guid ComponentGuid {
      get { return new Guid("{4DCE5963-DC1A-4710-8991-9437EA23888D}"); }
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.secondary; }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to split", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.AddMeshParameter("Meshes", "M", "Disjoint pieces", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      Mesh m = null;

      if (!DA.GetData(0, ref m)) return;
      // The mesh is checked for null even after a successful fetch, before any call is made on it.
      if(m == null) return;

      Mesh[] pieces = m.SplitDisjointPieces();

      if (pieces == null || pieces.Length == 0)
        DA.SetDataList(0, null);
      else
        DA.SetDataList(0, pieces);
    }
  }
}
