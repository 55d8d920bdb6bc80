/*
 * Subtracts the second colour from the first, channel by channel. Alpha, red, green and blue of
 * each input are read as integers, and B's values are taken from A's. The four differences go to
 * ColourUtil.ColourFromARGB for the single output. Missing input on either side ends the solve
 * with no output, and the component is hidden from the toolbar.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using MathComponents.Helpers;

namespace MathComponents.ColourComponents
{
    public class Component_SubtractColours_OBSOLETE : GH_Component
    {
        public Component_SubtractColours_OBSOLETE() : base("Subtraction", "Sub", "Perform colour subtraction.", "Vector", "Colour") { }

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
            // These are plain int subtractions, so 100 − 200 gives −100, and negative results
            // reach ColourFromARGB unchanged.
            int a = aa - ba;
            int r = ar - br;
            int g = ag - bg;
            int b = ab - bb;

            // Order matters: A minus B, so swapping the inputs changes the sign of every channel
            // difference.
            DA.SetData(0, ColourUtil.ColourFromARGB(a, r, g, b));
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override Guid ComponentGuid { get { return new Guid("{0C80D9C0-D8B3-4817-B8E1-6214D443704B}"); } }
    }
}
