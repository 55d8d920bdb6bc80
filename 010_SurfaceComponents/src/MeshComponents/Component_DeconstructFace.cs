/*
 * Grasshopper component that takes one mesh face and outputs its four vertex indices as separate
 * integers A, B, C and D. SolveInstance reads the face and drops it if IsValid fails; otherwise it
 * writes each corner to its own output in order.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
    public class Component_DeconstructFace : GH_Component
    {
        public Component_DeconstructFace() : base("Deconstruct Face", "DeFace", "Deconstruct a mesh face into its four corner indices.", "Mesh", "Analysis") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshFaceParameter("Face", "F", "Mesh face", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Corner A", "A", "Index of first face vertex", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Corner B", "B", "Index of second face vertex", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Corner C", "C", "Index of third face vertex", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Corner D", "D", "Index of fourth face vertex (identical to C if face is a triangle)", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            MeshFace face = new MeshFace();
            if (!DA.GetData(0, ref face)) return;
            // An invalid face produces no output at all, rather than a partial set of indices.
            if (!face.IsValid()) return;

            DA.SetData(0, face.A);
            DA.SetData(1, face.B);
            DA.SetData(2, face.C);
            // For a triangle, D repeats C. A face with corners 4, 7, 9, 9 gives A=4, B=7, C=9 and
            // D=9, so downstream logic can compare C and D to tell triangles from quads.
            DA.SetData(3, face.D);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Saved definitions find this component by its GUID, so the value must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{AAB142B1-B870-46de-8E86-654C9A554D90}"); } }

        protected override Bitmap Icon { get { return Resources.MeshFaceCorners_24x24; } }
    }
}
