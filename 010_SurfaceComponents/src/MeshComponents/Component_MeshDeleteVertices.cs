/*
 * Removes the vertices at the given indices from an input mesh and outputs the result.
 * SolveInstance reads the mesh, the index list and the shrink flag in that order, and returns
 * without output if any of them cannot be read. The removal itself, including what happens to
 * faces that lose vertices, is done by the RhinoCommon vertex list Remove call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshDeleteVertices : GH_Component
    {
        public Component_MeshDeleteVertices()
          : base("Delete Vertices", "DeleteV",
              "Delete vertices from a mesh",
              "Mesh", "Util")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshVertexDelete_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{23D715F7-4BC6-4e69-B76D-7C04CA2EBF5F}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for face deletion", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Indices", "I", "List of all vertex indices to delete", GH_ParamAccess.list);
            // The default of true means quads are asked to shrink to triangles unless the user
            // connects false.
            pManager.AddBooleanParameter("Shrink", "S", "Shrink quads, if true, quads will become triangles if possible", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh with all indexed vertices removed", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            List<int> vertexIndices = new List<int>();
            if (!DA.GetDataList(1, vertexIndices))
                return;

            bool shrink = false;
            if (!DA.GetData(2, ref shrink))
                return;

            // The call edits the mesh object read from input 0, and that same object is then sent
            // to the output. The shrink flag is passed straight through.
            mesh.Vertices.Remove(vertexIndices, shrink);

            DA.SetData(0, mesh);
        }
    }
}
