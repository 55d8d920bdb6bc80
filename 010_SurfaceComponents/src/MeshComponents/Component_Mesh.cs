/*
 * Builds a Rhino mesh from a list of points, a list of mesh faces and an optional list of vertex
 * colours, and outputs it as one item. The input defaults describe a 10 by 10 square quad in the
 * XY plane. Vertices are added in input order, and invalid ones are skipped with a warning. Faces
 * whose corner indices reach past the added vertices are then skipped. Normals are computed last
 * so they reflect the final set of faces.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents
{
    public class Component_Mesh : GH_Component
    {
        public Component_Mesh()
            : base("Construct Mesh", "ConMesh", "Construct a mesh from vertices, faces and optional colours.", "Mesh", "Primitive")
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Vertices", "V", "Vertices of mesh object", GH_ParamAccess.list);
            pManager.AddMeshFaceParameter("Faces", "F", "Faces of mesh object", GH_ParamAccess.list);
            pManager.AddColourParameter("Colours", "C", "Optional vertex colours", GH_ParamAccess.list);
            pManager[2].Optional = true;

            // The four default points and the single face 0,1,2,3 form one square quad, so the
            // component yields a mesh even with nothing connected.
            var param = pManager[0] as Grasshopper.Kernel.Parameters.Param_Point;
            param.PersistentData.Append(new GH_Point(new Point3d(0, 0, 0)));
            param.PersistentData.Append(new GH_Point(new Point3d(10, 0, 0)));
            param.PersistentData.Append(new GH_Point(new Point3d(10, 10, 0)));
            param.PersistentData.Append(new GH_Point(new Point3d(0, 10, 0)));

            var param1 = pManager[1] as Grasshopper.Kernel.Parameters.Param_MeshFace;
            param1.PersistentData.Append(new GH_MeshFace(0, 1, 2, 3));
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Constructed mesh", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Point> vertices = new List<GH_Point>();
            List<GH_MeshFace> faces = new List<GH_MeshFace>();
            List<GH_Colour> colours = new List<GH_Colour>();

            // Vertices and faces are required, and if either list can't be read no mesh is output.
            // Colours are read without a check because that input is optional, so the list stays
            // empty when it is absent.
            if (!DA.GetDataList(0, vertices)) return;
            if (!DA.GetDataList(1, faces)) return;
            DA.GetDataList(2, colours);

            if (vertices.Count < 3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a mesh.");
                return;
            }
            if (faces.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient faces for a mesh.");
                return;
            }

            // A colour list shorter than the vertex list is repeated whole until it is at least as
            // long. With 3 colours and 7 vertices it grows 3, 6, 9, so vertex 4 takes colour 1. A
            // longer colour list is left as is, and its extra entries are unused.
            if (colours.Count > 0 && colours.Count != vertices.Count)
            {
                List<GH_Colour> CopyCols = new List<GH_Colour>();
                CopyCols.AddRange(colours);
                while (colours.Count < vertices.Count)
                {
                    colours.AddRange(CopyCols);
                }
            }


            Mesh mesh = new Mesh();

            for (int i = 0; i < vertices.Count; i++)
            {
                // Colours are looked up by the input index i, so a colour stays with its input
                // point even when an earlier point was skipped. A skipped point still shifts the
                // mesh indices of every later vertex.
                if (vertices[i].IsValid)
                {
                    Point3d newvertex = vertices[i].Value;
                    mesh.Vertices.Add(newvertex);
                    if (colours.Count > 0)
                    {
                        mesh.VertexColors.Add(colours[i].Value);
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Vertex geometry failed to load. Mesh topology may be corrupt.");
                }
            }

            // Face corners are checked against the number of vertices actually added, not against
            // the input count.
            int maxvertex = mesh.Vertices.Count;
            foreach (GH_MeshFace srcface in faces)
            {
                if (srcface.IsValid)
                {
                    MeshFace newface = srcface.Value;
                    // For a triangle face D equals C in RhinoCommon, so checking D adds no extra
                    // constraint there.
                    if (newface.A >= maxvertex || newface.B >= maxvertex || newface.C >= maxvertex || newface.D >= maxvertex)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Face vertex exceeds mesh vertex count.");
                        continue;
                    }
                    mesh.Faces.AddFace(newface);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid mesh face encountered. Mesh topology may be corrupt.");
                }
            }

            mesh.Normals.ComputeNormals();
            DA.SetData(0, mesh);
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public override Guid ComponentGuid => new Guid("{E2C0F9DB-A862-4bd9-810C-EF2610E7A56F}");

        protected override System.Drawing.Bitmap Icon => Resources.MakeMesh_24x24;
    }
}
