/*
 * Makes a four-corner mesh face from four vertex indices and outputs it as a GH_MeshFace. No mesh
 * is given to check the indices against, so they are only checked for being non-negative.
 */
using System;
using System.Drawing;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents {
  public class Component_QuadFace : GH_Component {
    public Component_QuadFace() : base("Mesh Quad", "Quad", "Create a mesh quad.", "Mesh", "Primitive") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager) {
      pManager.AddIntegerParameter("Corner A", "A", "Index of first face corner", GH_ParamAccess.item, 0);
      pManager.AddIntegerParameter("Corner B", "B", "Index of second face corner", GH_ParamAccess.item, 1);
      pManager.AddIntegerParameter("Corner C", "C", "Index of third face corner", GH_ParamAccess.item, 2);
      pManager.AddIntegerParameter("Corner D", "D", "Index of fourth face corner", GH_ParamAccess.item, 3);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.Register_MeshFaceParam("Face", "F", "Quadrangular mesh face");
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      // Corners start at -1, and any negative index after fetching stops solving with an error.
      // For example, A=0, B=1, C=2, D=-1 gives no face.
      int a = -1, b = -1, c = -1, d = -1;

      if (!DA.GetData(0, ref a)) return;
      if (!DA.GetData(1, ref b)) return;
      if (!DA.GetData(2, ref c)) return;
      if (!DA.GetData(3, ref d)) return;

      if (a < 0 || b < 0 || c < 0 || d < 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid mesh face corner index.");
        return;
      }

      // The corners keep the order A, B, C, D, which sets the face's winding and so the direction
      // its normal points.
      DA.SetData(0, new GH_MeshFace(a, b, c, d));
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid {
      get { return new Guid("{1CB59C86-7F6B-4e52-9A0C-6441850E9520}"); }
    }

    protected override Bitmap Icon {
      get { return Resources.MeshQuad_24x24; }
    }
  }
}
