/*
 * Adds two colours channel by channel. Grasshopper supplies one colour per input, and
 * SolveInstance reads the alpha, red, green and blue of each as integers. It sums them pairwise
 * and hands the four sums to ColourUtil.ColourFromARGB for the single output. The component is
 * hidden from the toolbar but keeps a fixed GUID.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using MathComponents.Helpers;

namespace MathComponents.ColourComponents
{
    public class Component_ColourAddition_OBSOLETE : GH_Component
    {
        public Component_ColourAddition_OBSOLETE() : base("Addition", "Add", "Perform colour addition.", "Display", "Colour") { }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Colour A", "A", "First colour", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour B", "B", "Second colour", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Colour colA = null;
            GH_Colour colB = null;
            // If either input has no data, the solve stops and no output is set.
            if (!DA.GetData(0, ref colA)) return;
            if (!DA.GetData(1, ref colB)) return;

            int aa = colA.Value.A;
            int ar = colA.Value.R;
            int ag = colA.Value.G;
            int ab = colA.Value.B;
            int ba = colB.Value.A;
            int br = colB.Value.R;
            int bg = colB.Value.G;
            int bb = colB.Value.B;
            // These are plain int additions, so 200 + 100 gives 300, and a sum above 255 reaches
            // ColourFromARGB unchanged.
            int a = aa + ba;
            int r = ar + br;
            int g = ag + bg;
            int b = ab + bb;

            DA.SetData(0, ColourUtil.ColourFromARGB(a, r, g, b));
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// The GUID identifies this component in saved documents, so it must stay constant.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{60327CA4-C548-40e6-A11F-3C6759582F13}"); } }
    }
}
