/*
 * Outputs a center point and a normal vector for each mesh face. Centers are the plain average of
 * the face's three or four corner vertices, computed in face order. Normals come from the mesh's
 * face-normal list, which is recomputed first if its length does not match the face count. Both
 * lists end up with one item per face, so center i and normal i describe the same face.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshFaceNormals : GH_Component
    {
        public Component_MeshFaceNormals()
          : base("Face Normals", "FaceN",
              "Extract the normals and center points of all faces in a mesh",
              "Mesh", "Analysis")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshFaceNormal_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{CB4CA22C-3419-4962-A078-AD4FF7F1F929}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for normal and center point extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Centers", "C", "Center-points of all faces", GH_ParamAccess.list);
            pManager.AddVectorParameter("Normals", "N", "Normal vectors for all faces", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            List<GH_Point> centers = new List<GH_Point>();
            List<GH_Vector> normals = new List<GH_Vector>();

            // Calculate centers
            for (int i = 0; i <= mesh.Faces.Count - 1; i++)
            {
                MeshFace face = mesh.Faces[i];
                // Triangles average only A, B and C. Quads average all four corners. Example: a
                // triangle at (0,0,0), (3,0,0), (0,3,0) gives a center of (1,1,0).
                if (face.IsTriangle)
                {
                    Point3f A = mesh.Vertices[face.A];
                    Point3f B = mesh.Vertices[face.B];
                    Point3f C = mesh.Vertices[face.C];

                    // The float coordinates are summed and then divided by a double, so the
                    // averaged values are doubles.
                    double xC = (A.X + B.X + C.X) / 3.0;
                    double yC = (A.Y + B.Y + C.Y) / 3.0;
                    double zC = (A.Z + B.Z + C.Z) / 3.0;
                    centers.Add(new GH_Point(new Point3d(xC, yC, zC)));
                }
                else
                {
                    Point3f A = mesh.Vertices[face.A];
                    Point3f B = mesh.Vertices[face.B];
                    Point3f C = mesh.Vertices[face.C];
                    Point3f D = mesh.Vertices[face.D];

                    double xC = (A.X + B.X + C.X + D.X) / 4.0;
                    double yC = (A.Y + B.Y + C.Y + D.Y) / 4.0;
                    double zC = (A.Z + B.Z + C.Z + D.Z) / 4.0;
                    centers.Add(new GH_Point(new Point3d(xC, yC, zC)));
                }
            }

            // The stored normals are reused when they already match the face count. Otherwise they
            // are computed, so the normal loop below runs over exactly one normal per face.
            if (mesh.FaceNormals.Count != mesh.Faces.Count)
            {
                mesh.FaceNormals.ComputeFaceNormals();
            }

            for (int i = 0; i <= mesh.FaceNormals.Count - 1; i++)
            {
                normals.Add(new GH_Vector(mesh.FaceNormals[i]));
            }

            DA.SetDataList(0, centers);
            DA.SetDataList(1, normals);
        }
    }
}
