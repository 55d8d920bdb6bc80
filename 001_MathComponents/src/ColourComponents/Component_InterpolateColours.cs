/*
 * Blends two colours linearly, channel by channel, using a numeric factor that defaults to 0.5.
 * Both colours and the factor must be present, and the factor must be valid. Each of alpha, red,
 * green and blue is then interpolated as a double, rounded to an int and passed to
 * ColourUtil.ColourFromARGB for the single output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using MathComponents.Helpers;

namespace MathComponents.ColourComponents
{
    public class Component_InterpolateColours : GH_Component
    {
        public Component_InterpolateColours() : base("Blend Colours", "BlendCol", "Interpolate (blend) between two colours.", "Vector", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Colour A", "A", "First colour", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour B", "B", "Second colour", GH_ParamAccess.item);
            pManager.AddNumberParameter("Factor", "F", "Interpolation factor", GH_ParamAccess.item, 0.5d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Interpolated colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Colour colA = null;
            GH_Colour colB = null;
            // The factor is read as a GH_Number rather than a double so its IsValid flag can be
            // tested before use.
            GH_Number num = null;
            if (!DA.GetData(0, ref colA)) return;
            if (!DA.GetData(1, ref colB)) return;
            if (!DA.GetData(2, ref num)) return;
            if (!num.IsValid) return;

            int a1 = colA.Value.A;
            int r1 = colA.Value.R;
            int g1 = colA.Value.G;
            int b1 = colA.Value.B;
            int a2 = colB.Value.A;
            int r2 = colB.Value.R;
            int g2 = colB.Value.G;
            int b2 = colB.Value.B;
            // Each channel is c1 + F × (c2 − c1). For reds of 0 and 255 with F = 0.5 this gives
            // 127.5, which Convert.ToInt32 rounds half to even, giving 128. F = 0 returns colour A
            // and F = 1 returns colour B, while factors outside 0 to 1 extrapolate and can leave
            // the byte range.
            int a = Convert.ToInt32(a1 + num.Value * (a2 - a1));
            int r = Convert.ToInt32(r1 + num.Value * (r2 - r1));
            int g = Convert.ToInt32(g1 + num.Value * (g2 - g1));
            int b = Convert.ToInt32(b1 + num.Value * (b2 - b1));

            DA.SetData(0, ColourUtil.ColourFromARGB(a, r, g, b));
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override Guid ComponentGuid { get { return new Guid("{8B4DA37D-1124-436a-9DE2-952E4224A220}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.InterpolateColours_24x24; } }
    }
}
