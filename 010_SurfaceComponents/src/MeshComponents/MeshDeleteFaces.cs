/*
 * Holds two components that remove faces from a mesh. Delete Faces takes an explicit list of face
 * indices. Cull Faces builds that list from a boolean pattern repeated over all faces. Both read
 * the mesh first, return without output if an input cannot be read, and then hand the index list
 * to DeleteFaces before outputting the same mesh object.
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
    public class Component_MeshDeleteFaces : GH_Component
    {
        public Component_MeshDeleteFaces()
          : base("Delete Faces", "DeleteF",
              "Delete faces from a mesh",
              "Mesh", "Util")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshFaceDelete_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{D0F1311B-8287-4484-B2EA-1475C6770926}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for face deletion", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Indices", "I", "List of all face indices to delete", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh with all indexed faces removed", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            List<int> faceIndices = new List<int>();
            if (!DA.GetDataList(1, faceIndices))
                return;

            // The index list is passed as given. Which indices are honoured, and how duplicates or
            // out-of-range values are handled, depends on DeleteFaces.
            mesh.Faces.DeleteFaces(faceIndices);

            DA.SetData(0, mesh);
        }
    }

    /// <summary>
    /// Removes faces chosen by a repeating true/false pattern. A true at a pattern position deletes
    /// the face at that position in each repeat.
    /// </summary>
    public class Component_MeshCullFaces : GH_Component
    {
        public Component_MeshCullFaces()
          : base("Cull Faces", "CullF",
              "Cull faces from a mesh",
              "Mesh", "Util")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshFaceCull_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{57EDD208-760A-4f0f-87E6-CA1BBD74133B}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for face culling", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Pattern", "P", "Face culling pattern", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh with all indicated faces removed", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            List<bool> C = new List<bool>();
            if (!DA.GetDataList(1, C))
                return;

            List<int> faceIndices = new List<int>();

            // iC starts at -1, so it is already 0 when the first face is tested.
            int iC = -1;
            for (int i = 0; i <= mesh.Faces.Count-1; i++)
            {
                iC += 1;
                // When the pattern runs out, it wraps to the start. For example, with pattern
                // [true, false] and 5 faces, faces 0, 2 and 4 are collected for deletion.
                if (iC >= C.Count) iC = 0;

                if (C[iC]) faceIndices.Add(i);
            }

            // All indices are gathered first and deleted in one call. The loop therefore sees the
            // original face numbering throughout.
            mesh.Faces.DeleteFaces(faceIndices);

            DA.SetData(0, mesh);
        }
    }

}
