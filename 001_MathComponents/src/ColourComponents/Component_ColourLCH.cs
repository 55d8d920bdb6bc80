/*
 * Builds a colour from CIE LCH channels plus alpha. Alpha, luminance, chroma and hue are read as
 * doubles with defaults of 1, 0, 1 and 0.5, and each is checked with RhinoMath.IsValidDouble. They
 * are then passed to Rhino's LCH colour type, whose value is converted to a Color for output. Any
 * missing or non-finite channel ends the solve with no output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper;
using Rhino;

namespace MathComponents.ColourComponents
{
    public class Component_ColourLCH : GH_Component
    {
        public Component_ColourLCH() : base("Colour LCH", "LCH", "Create a colour from floating point {CIE LCH} channels.", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel (alpha is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("Luminance", "L", "Luminance channel (luminance is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Chroma", "C", "Chromaticity channel (chroma is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            // Hue defaults to 0.5, halfway through its stated range.
            pManager.AddNumberParameter("Hue", "H", "Hue channel (hue is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.5d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double alpha = double.NaN;
            double lum = double.NaN;
            double chroma = double.NaN;
            double hue = double.NaN;
            if (!DA.GetData(0, ref alpha)) return;
            if (!DA.GetData(1, ref lum)) return;
            if (!DA.GetData(2, ref chroma)) return;
            if (!DA.GetData(3, ref hue)) return;
            // NaN, infinities and Rhino's unset value are rejected here before any colour is
            // built.
            if (!RhinoMath.IsValidDouble(alpha)) return;
            if (!RhinoMath.IsValidDouble(lum)) return;
            if (!RhinoMath.IsValidDouble(chroma)) return;
            if (!RhinoMath.IsValidDouble(hue)) return;

            // Unlike the HSL component, hue is not wrapped here, so values outside 0 to 1 reach
            // ColorLCH as they are; the other channels are not clamped either.
            Color colour = new Rhino.Display.ColorLCH(alpha, lum, chroma, hue);
            DA.SetData(0, colour);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{75A07554-8A2C-4d87-81B9-D854F498509D}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.CieLCH_24x24; } }
    }
}
