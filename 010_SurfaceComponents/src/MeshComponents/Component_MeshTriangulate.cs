/*
 * Splits every quad of a mesh into triangles with ConvertQuadsToTriangles. It outputs the mesh and
 * the rise in face count, which is how many quads were split.
 */
using System;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshTriangulate : GH_Component
    {
        public Component_MeshTriangulate()
          : base("Triangulate", "Tri",
              "Triangulate all quads in a mesh",
              "Mesh", "Util")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshTriangulate_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{3FBA11D5-B30A-4146-8D80-D591E7A0A287}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh to triangulate", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh with only triangle faces", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Count", "N", "Number of quads that were triangulated", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;
            
            int before = mesh.Faces.Count;
            mesh.Faces.ConvertQuadsToTriangles();
            int after = mesh.Faces.Count;

            DA.SetData(0, mesh);
            // Each quad becomes two triangles, adding one face. For example, 4 quads and 2
            // triangles (6 faces) become 10 faces, and the output is 4.
            DA.SetData(1, after - before);
        }
    }
}
