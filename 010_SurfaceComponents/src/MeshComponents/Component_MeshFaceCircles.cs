/*
 * For each triangle in a mesh, outputs its circumscribed circle and a shape ratio: the distance
 * from the longest edge to the opposite vertex, divided by that edge's length. Both outputs hold
 * one item per face, in face order. Quads get null in both lists, and a triangle whose circle is
 * invalid gets a null circle but still a ratio. The lists therefore stay aligned with the face
 * indices.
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
    public class Component_MeshFaceCircles : GH_Component
    {
        public Component_MeshFaceCircles()
          : base("Face Circles", "FaceC",
              "Solve the circumscribed circles for all mesh faces",
              "Mesh", "Analysis")
        { }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshFaceCircles_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{D8CF1555-A0D5-43cb-8A10-46F8C014DB3A}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for normal and center point extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCircleParameter("Centers", "C", "Circum-circles for all mesh triangles (quads are skipped)", GH_ParamAccess.list);
            pManager.AddNumberParameter("Ratio", "R", "Ratio of triangles; altitude / longest edge. (quads are skipped)", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;
            
            List<GH_Circle> circles = new List<GH_Circle>();
            List<GH_Number> ratios = new List<GH_Number>();

            // Measure altitude from longest triangle edge ... and then some.
            for (int i = 0; i <= mesh.Faces.Count - 1; i++)
            {
                MeshFace face = mesh.Faces[i];
                if (face.IsTriangle)
                {
                    Point3d A = mesh.Vertices[face.A];
                    Point3d B = mesh.Vertices[face.B];
                    Point3d C = mesh.Vertices[face.C];

                    double altA = A.DistanceTo(B);
                    double altB = B.DistanceTo(C);
                    double altC = C.DistanceTo(A);
                    double ratio = 0.0;

                    // The longest edge is chosen with strict comparisons. When lengths tie, the
                    // later branches win, so an equilateral triangle uses edge C–A.
                    if (altA > altB && altA > altC)
                    {
                        Line L = new Line(A, B);
                        // Distance is measured to the infinite line (false), so the value is the
                        // true altitude. For an equilateral triangle with side 1, this gives √3/2
                        // ≈ 0.866. A nearly flat sliver gives a value near 0.
                        ratio = L.DistanceTo(C, false) / L.Length;
                    }
                    else if (altB > altC)
                    {
                        Line L = new Line(B, C);
                        ratio = L.DistanceTo(A, false) / L.Length;
                    }
                    else
                    {
                        Line L = new Line(C, A);
                        ratio = L.DistanceTo(B, false) / L.Length;
                    }

                    // Add to output
                    ratios.Add(new GH_Number(ratio));

                    // A circle through three points cannot be formed when they are collinear or
                    // coincident, which is why validity is checked before wrapping.
                    Circle cR = new Circle(A, B, C);
                    if (cR.IsValid)
                        circles.Add(new GH_Circle(cR));
                    else
                        circles.Add(null);
                }
                else
                {
                    // Add nulls for quads
                    circles.Add(null);
                    ratios.Add(null);
                }
            }

            DA.SetDataList(0, circles);
            DA.SetDataList(1, ratios);
        }
    }
}
