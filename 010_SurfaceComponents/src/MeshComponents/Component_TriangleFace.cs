/*
 * Outputs a triangular mesh face from three integer corner indices, which default to 0, 1 and 2,
 * for use as face input when constructing a mesh. A negative index raises an error and nothing is
 * output. Indices are not checked against any vertex count here.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents
{
    public class Component_TriangleFace : GH_Component
    {
        public Component_TriangleFace()
            : base("Mesh Triangle", "Triangle", "Create a mesh triangle.", "Mesh", "Primitive")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Corner A", "A", "Index of first face corner", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Corner B", "B", "Index of second face corner", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Corner C", "C", "Index of third face corner", GH_ParamAccess.item, 2);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_MeshFaceParam("Face", "F", "Triangular mesh face");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The -1 placeholders are overwritten by GetData, and a failed read returns before
            // they are used.
            int a = -1, b = -1, c = -1;

            if (!DA.GetData(0, ref a)) return;
            if (!DA.GetData(1, ref b)) return;
            if (!DA.GetData(2, ref c)) return;

            if (a < 0 || b < 0 || c < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid mesh face corner index.");
                return;
            }

            // The three-index constructor makes a triangle face rather than a quad.
            DA.SetData(0, new GH_MeshFace(a, b, c));
        }

        protected override System.Drawing.Bitmap Icon => Resources.MeshTriangle_24x24;

        public override Guid ComponentGuid => new Guid("{5A4DDEDD-5AF9-49e5-BACE-12910A8B9366}");

        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
    }
}
