/*
 * Builds a closed polyline curve along the outline of every mesh face and outputs them in face
 * index order. Triangles give four-point polylines and quads give five-point polylines. In both
 * cases the first vertex is repeated at the end, so every curve is closed. Faces with more sides
 * than four are not considered; only corners A to D are read.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshFaceBoundaries : GH_Component
    {
        public Component_MeshFaceBoundaries()
          : base("Face Boundaries", "FaceB",
              "Convert all mesh faces to polylines",
              "Mesh", "Analysis")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshFaceBoundaries_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{08D45F16-C708-4ede-8FD3-B70A0A7ABD8F}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for face boundary extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Boundaries", "B", "Boundary polylines for each mesh face", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;
            
            List<GH_Curve> curveList = new List<GH_Curve>();

            for (int i = 0; i <= mesh.Faces.Count - 1; i++)
            {
                MeshFace face = mesh.Faces[i];

                Point3d pA = mesh.Vertices[face.A];
                Point3d pB = mesh.Vertices[face.B];
                Point3d pC = mesh.Vertices[face.C];
                // D is read for every face, but it is only appended to the outline when the face
                // is a quad.
                Point3d pD = mesh.Vertices[face.D];

                // The capacity of 5 covers the longest case: four quad corners plus the repeated
                // start point.
                Polyline pL = new Polyline(5);
                pL.Add(pA);
                pL.Add(pB);
                pL.Add(pC);
                if (face.IsQuad) pL.Add(pD);
                // Repeating the first point closes the outline, so a triangle A, B, C becomes A,
                // B, C, A.
                pL.Add(pA);

                // One curve is added per face, so curve i in the output belongs to face i.
                curveList.Add(new GH_Curve(new PolylineCurve(pL)));
            }

            DA.SetDataList(0, curveList);
        }
    }
}
