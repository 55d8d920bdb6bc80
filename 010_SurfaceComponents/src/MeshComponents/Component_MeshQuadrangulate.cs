/*
 * Merges pairs of neighbouring triangles in a mesh into quads, using the RhinoCommon
 * ConvertTrianglesToQuads call. That call receives an angle threshold and a diagonal-ratio
 * threshold from the inputs. SolveInstance reads the mesh and both thresholds, and stops with no
 * output if any of them cannot be read. It then reports the converted mesh and the drop in face
 * count.
 */
using System;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshQuadrangulate : GH_Component
    {
        public Component_MeshQuadrangulate()
          : base("Quadrangulate", "Quad",
              "Quadrangulate as many triangles as possible in a mesh",
              "Mesh", "Util")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshQuadrangulate_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{9266A2BB-918F-4675-9C91-F67D0DD33EAC}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh to quadrangulate", GH_ParamAccess.item);
            // The default angle and the 0.875 ratio are used only when nothing is connected to
            // these inputs. Both values are passed unchanged to ConvertTrianglesToQuads.
            pManager.AddNumberParameter("Angle", "A", "Angle threshold. Triangles that exceed this kink-angle will not be merged.", GH_ParamAccess.item, 0.03490658503988659);
            pManager.AddNumberParameter("Ratio", "R", "Ratio threshold. Quads that have a ratio (shortest diagonal/longest diagonal) that exceed the threshold, will not be considered.", GH_ParamAccess.item, 0.875);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Quadrangulated mesh (not all triangles are guaranteed to be converted).", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Count", "N", "Number of triangles that were quadrangulated", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            double angle = 0.0;
            if (!DA.GetData(1, ref angle))
                return;

            double ratio = 0.0;
            if (!DA.GetData(2, ref ratio))
                return;

            // The face counts are taken before and after the conversion, because the conversion
            // call itself is not read for a count here.
            int before = mesh.Faces.Count;
            mesh.Faces.ConvertTrianglesToQuads(angle, ratio);
            int after = mesh.Faces.Count;

            DA.SetData(0, mesh);
            // Each merge replaces two triangles with one quad, lowering the face count by one. For
            // example, 10 triangles with 3 merges leave 7 faces, and the output is 3.
            DA.SetData(1, before - after);
        }
    }
}
