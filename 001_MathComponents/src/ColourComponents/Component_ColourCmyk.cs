/*
 * Builds a colour from four floating point channels: cyan, magenta, yellow and key. Each defaults
 * to 0.0 and is read in turn. Only when all four are valid numbers are they passed to Rhino's CMYK
 * colour type, whose value is assigned to a System.Drawing.Color and sent to the single output.
 * Any missing or invalid channel ends the solve with no output.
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
    public class Component_ColourCMYK : GH_Component
    {
        public Component_ColourCMYK() : base("Colour CMYK", "CMYK", "Create a colour from floating point {CMYK} channels.", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Because every channel has a 0.0 default, an unconnected component still solves with
            // all-zero channels instead of waiting for data.
            pManager.AddNumberParameter("Cyan", "C", "Cyan channel (cyan is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Magenta", "M", "Magenta channel (magenta is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Yellow", "Y", "Yellow channel (yellow is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Key", "K", "Key channel (key is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // NaN only marks "not yet read"; each value is replaced by GetData or the solve
            // returns early.
            double cyan = double.NaN;
            double magenta = double.NaN;
            double yellow = double.NaN;
            double key = double.NaN;
            if (!DA.GetData(0, ref cyan)) return;
            if (!DA.GetData(1, ref magenta)) return;
            if (!DA.GetData(2, ref yellow)) return;
            if (!DA.GetData(3, ref key)) return;
            // RhinoMath.IsValidDouble rejects NaN, infinities and Rhino's unset value, so no such
            // number reaches the colour constructor.
            if (!RhinoMath.IsValidDouble(cyan)) return;
            if (!RhinoMath.IsValidDouble(magenta)) return;
            if (!RhinoMath.IsValidDouble(yellow)) return;
            if (!RhinoMath.IsValidDouble(key)) return;

            // Assigning the Rhino CMYK value to Color uses an implicit conversion, and channels
            // outside 0 to 1 are not clamped here first.
            Color colour = new Rhino.Display.ColorCMYK(cyan, magenta, yellow, key);
            DA.SetData(0, colour);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        public override Guid ComponentGuid { get { return new Guid("{17AF01A5-A846-4769-9478-DE1DF65A0AFA}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.CMYK_24x24; } }
    }
}
