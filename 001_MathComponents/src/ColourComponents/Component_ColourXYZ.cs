/*
 * Builds a colour from CIE 1931 XYZ stimulus values plus alpha. The four doubles are read with
 * defaults of 1, 0, 0 and 0, and each is checked with RhinoMath.IsValidDouble. They are then
 * passed to Rhino's XYZ colour type, whose value is converted to a Color for output. A missing or
 * non-finite channel ends the solve without output.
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
    public class Component_ColourXYZ : GH_Component
    {
        public Component_ColourXYZ() : base("Colour XYZ", "XYZ", "Create a colour from floating point {XYZ} channels (CIE 1931 spec).", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel (alpha is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("X", "X", "X stimulus (X is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Y", "Y", "Y stimulus (y is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("Z", "Z", "Z stimulus (Z is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double alpha = double.NaN;
            // xx, yy and zz hold the X, Y and Z stimulus inputs.
            double xx = double.NaN;
            double yy = double.NaN;
            double zz = double.NaN;
            if (!DA.GetData(0, ref alpha)) return;
            if (!DA.GetData(1, ref xx)) return;
            if (!DA.GetData(2, ref yy)) return;
            if (!DA.GetData(3, ref zz)) return;
            // NaN, infinities and Rhino's unset value are rejected, so the NaN placeholders above
            // never reach the constructor.
            if (!RhinoMath.IsValidDouble(alpha)) return;
            if (!RhinoMath.IsValidDouble(xx)) return;
            if (!RhinoMath.IsValidDouble(yy)) return;
            if (!RhinoMath.IsValidDouble(zz)) return;

            // Values go to ColorXYZ as given; nothing here clamps them to the 0 to 1 ranges the
            // input descriptions state.
            Color colour = new Rhino.Display.ColorXYZ(alpha, xx, yy, zz);
            DA.SetData(0, colour);
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{77185DC2-2F18-469d-9686-00F5B6049195}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.XYZColor_24x24; } }
    }
}
