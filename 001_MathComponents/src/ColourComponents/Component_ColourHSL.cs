/*
 * Builds a colour from alpha, hue, saturation and luminance given as doubles, with defaults of 1,
 * 0, 1 and 0.5. After all four are read and checked to be valid numbers, hue is wrapped into the 0
 * to 1 range so it acts as a repeating turn. The channels then go to Rhino's HSL colour type, and
 * the value is converted to a Color for output.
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
    public class Component_ColourHSL : GH_Component
    {
        public Component_ColourHSL() : base("Colour HSL", "HSL", "Create a colour from floating point {HSL} channels.", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel (alpha is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("Hue", "H", "Hue channel (hue is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Saturation", "S", "Saturation channel (saturation is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("Luminance", "L", "Luminance channel (luminance is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.5d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double alpha = double.NaN;
            double hue = double.NaN;
            double sat = double.NaN;
            // brt holds the luminance input.
            double brt = double.NaN;
            if (!DA.GetData(0, ref alpha)) return;
            if (!DA.GetData(1, ref hue)) return;
            if (!DA.GetData(2, ref sat)) return;
            if (!DA.GetData(3, ref brt)) return;
            // Each channel must be a finite, set number; otherwise no colour is output.
            if (!RhinoMath.IsValidDouble(alpha)) return;
            if (!RhinoMath.IsValidDouble(hue)) return;
            if (!RhinoMath.IsValidDouble(sat)) return;
            if (!RhinoMath.IsValidDouble(brt)) return;
            // Wraps hue: 1.25 becomes 0.25 and 2.0 becomes 0.0, while exactly 1.0 is left alone.
            // The C# remainder keeps the dividend's sign, so -0.25 is still -0.25 after this line.
            if ((hue < 0.0) || (hue > 1.0)) hue = hue % 1.0;
            // A negative remainder is moved up one full turn, so -0.25 becomes 0.75.
            if (hue < 0.0) hue = hue + 1.0;

            // Alpha, saturation and luminance pass through unwrapped and unclamped; only hue is
            // adjusted above.
            Color colour = new Rhino.Display.ColorHSL(alpha, hue, sat, brt);
            DA.SetData(0, colour);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public override Guid ComponentGuid { get { return new Guid("{A45D68B3-C299-4b17-BDAE-7975F216CEC6}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.AHSV_24x24; } }
    }
}
