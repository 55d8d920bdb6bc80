/*
 * Gives every vertex of a mesh a colour taken from a repeating pattern. The component duplicates
 * the input mesh, clears the duplicate's colours and adds one colour per vertex. The colour is
 * picked by wrapping the vertex index over the pattern length. If the user connects no colours,
 * the pattern input falls back to a built-in list of eight greens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshColour : GH_Component
    {
        public Component_MeshColour() : base("Mesh Colours", "MCol", "Assign a repeating colour pattern to a mesh object.", "Mesh", "Primitive") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Base mesh", GH_ParamAccess.item);
            pManager.AddColourParameter("Colours", "C", "Colour pattern", GH_ParamAccess.list);

            // The colour input is cast to Param_Colour so default persistent data can be stored on
            // it. Those defaults are what the component uses when nothing is wired in.
            Grasshopper.Kernel.Parameters.Param_Colour param = pManager[1] as Grasshopper.Kernel.Parameters.Param_Colour;
            param.SetPersistentData(new object[]
            {
                Color.Chartreuse,
                Color.DarkGreen,
                Color.ForestGreen,
                Color.LawnGreen,
                Color.YellowGreen,
                Color.GreenYellow,
                Color.LimeGreen,
                Color.PaleGreen
            });
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Coloured mesh", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Mesh mesh = null;
            List<GH_Colour> colours = new List<GH_Colour>();

            if (!DA.GetData(0, ref mesh)) return;
            // Besides a failed fetch, an invalid mesh or an empty pattern also ends the solve with
            // no output.
            if (!DA.GetDataList(1, colours)) return;
            if (!mesh.IsValid) return;
            if (colours.Count == 0) return;

            // The colours are written to a duplicate, so the incoming mesh keeps its own colours.
            // Clearing first matters because Add appends; without the clear, old colours would
            // stay in front of the new ones.
            var mono = mesh.DuplicateMesh();
            mono.VertexColors.Clear();
            for (int i = 0; i <= mesh.Vertices.Count - 1; i++)
            {
                // WrapInteger folds the vertex index into the pattern range. With 3 colours,
                // vertices 0, 1, 2, 3, 4 take colours 0, 1, 2, 0, 1.
                int j = GH_MathUtil.WrapInteger(i, colours.Count);
                GH_Colour col = colours[j];
                mono.VertexColors.Add(col.Value);
            }
            DA.SetData(0, mono);
        }

        public override Guid ComponentGuid { get { return new Guid("{D2CEDF38-1149-4adc-8DBF-B06571CB5106}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override Bitmap Icon { get { return Resources.MeshColour_24x24; } }
    }
}
