/*
 * Splits one colour into alpha, hue, saturation and luminance as doubles, all taken from
 * System.Drawing.Color. Alpha is scaled from a byte and hue from degrees into the 0 to 1 range,
 * while saturation and brightness already come back in that range. Only the presence of data is
 * checked.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;

namespace MathComponents.ColourComponents
{
    public class Component_ColourSplitAHSV : GH_Component
    {
        public Component_ColourSplitAHSV() : base("Split AHSL", "AHSL", "Split a colour into floating point {AHSL} channels", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Input colour", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel", GH_ParamAccess.item);
            pManager.AddNumberParameter("Hue", "H", "Hue", GH_ParamAccess.item);
            pManager.AddNumberParameter("Saturation", "S", "Saturation", GH_ParamAccess.item);
            pManager.AddNumberParameter("Luminance", "L", "Luminance (Brightness)", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Colour col = null;
            if (!DA.GetData(0, ref col)) return;

            // The byte alpha is divided by 255.0, so 255 gives 1.0 and 128 gives about 0.502.
            DA.SetData(0, col.Value.A / 255.0);
            // GetHue reports degrees from 0 to 360, so dividing by 360 maps it to 0 to 1: pure red
            // gives 0, and pure blue gives 240/360, about 0.667.
            DA.SetData(1, col.Value.GetHue() / 360.0);
            DA.SetData(2, col.Value.GetSaturation());
            // GetBrightness is the HSL lightness, so pure red gives 0.5 and white gives 1.0.
            DA.SetData(3, col.Value.GetBrightness());
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public override Guid ComponentGuid { get { return new Guid("{D84D2C2A-2813-4667-AFB4-46642581E5F9}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.SplitAHSV_24x24; } }
    }
}
