/*
 * Splits a mesh into four output lists: vertices as points, faces, vertex colours and normals.
 * SolveInstance fills each list with its own loop over the matching mesh collection.
 * Single-precision Point3f and Vector3f values become double-precision Grasshopper types along the
 * way. When the incoming mesh has no normals, they are computed on it first. The colour output is
 * set only when the mesh carries vertex colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
    public class Component_DeconstructMesh : GH_Component
    {
        public Component_DeconstructMesh() : base("Deconstruct Mesh", "DeMesh", "Deconstruct a mesh into its component parts.", "Mesh", "Analysis") {}
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Base mesh", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Vertices", "V", "Mesh vertices", GH_ParamAccess.list);
            pManager.Register_MeshFaceParam("Faces", "F", "Mesh faces", GH_ParamAccess.list);
            pManager.AddColourParameter("Colours", "C", "Mesh vertex colours", GH_ParamAccess.list);
            pManager.AddVectorParameter("Normals", "N", "Mesh normals", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh)) return;
            // Computing normals here means output N has entries even for meshes that arrive
            // without normals; the call acts on the mesh object obtained from input 0.
            if (mesh.Normals.Count == 0) mesh.Normals.ComputeNormals();

            // The capacity is preset to the vertex count. Position i in this list is vertex i,
            // which is the index that face corners refer to.
            List<GH_Point> verts = new List<GH_Point>(mesh.Vertices.Count);
            for (int i = 0; i <= mesh.Vertices.Count - 1; i++)
            {
                Point3f v = mesh.Vertices[i];
                verts.Add(new GH_Point(new Point3d(v)));
            }
            DA.SetDataList(0, verts);

            List<GH_MeshFace> faces = new List<GH_MeshFace>(mesh.Faces.Count);
            for (int j = 0; j <= mesh.Faces.Count - 1; j++)
            {
                // GetFace(j) returns the face's vertex indices, so the values in this list only
                // make sense together with the vertex list above.
                faces.Add(new GH_MeshFace(mesh.Faces.GetFace(j)));
            }
            DA.SetDataList(1, faces);

            // When the mesh has no vertex colours, output C is left unset instead of receiving an
            // empty list.
            if (mesh.VertexColors.Count > 0)
            {
                List<GH_Colour> cols = new List<GH_Colour>(mesh.VertexColors.Count);
                for (int k = 0; k <= mesh.VertexColors.Count - 1; k++)
                {
                    cols.Add(new GH_Colour(mesh.VertexColors[k]));
                }
                DA.SetDataList(2, cols);
            }

            List<GH_Vector> normals = new List<GH_Vector>(mesh.Normals.Count);
            // Mesh normals are stored per vertex, so this list lines up by index with the vertices
            // output.
            for (int l = 0; l <= mesh.Normals.Count - 1; l++)
            {
                Vector3f n = mesh.Normals[l];
                normals.Add(new GH_Vector(new Vector3d(n)));
            }
            DA.SetDataList(3, normals);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public override Guid ComponentGuid { get { return new Guid("{BA2D8F57-0738-42b4-B5A5-FE4D853517EB}"); } }

        protected override Bitmap Icon { get { return Resources.MeshComponents_24x24; } }
    }
}
