/*
 * Builds a colour from CIE L*ab channels plus alpha. The four doubles are read from inputs with
 * defaults of 1, 0, 1 and 0.5, and each is checked with RhinoMath.IsValidDouble. The set is then
 * handed to Rhino's LAB colour type, whose value is converted to a Color for output. A missing or
 * non-finite channel stops the solve without output.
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
    public class Component_ColourLAB : GH_Component
    {
        public Component_ColourLAB() : base("Colour L*ab", "L*AB", "Create a colour from floating point {CIE L*ab} channels.", "Display", "Colour") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Alpha", "A", "Alpha channel (alpha is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("Luminance", "L", "Luminance channel (luminance is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.0d);
            pManager.AddNumberParameter("A", "A", "First colour channel (A is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 1.0d);
            pManager.AddNumberParameter("B", "B", "Opposing colour channel (B is defined in the range {0.0 to 1.0})", GH_ParamAccess.item, 0.5d);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Resulting colour", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double alpha = double.NaN;
            double lum = double.NaN;
            // chroma1 and chroma2 carry the A and B inputs in that order, matching the argument
            // order of the LAB constructor below.
            double chroma1 = double.NaN;
            double chroma2 = double.NaN;
            if (!DA.GetData(0, ref alpha)) return;
            if (!DA.GetData(1, ref lum)) return;
            if (!DA.GetData(2, ref chroma1)) return;
            if (!DA.GetData(3, ref chroma2)) return;
            // Each channel must be finite and set; NaN, infinity or Rhino's unset value ends the
            // solve.
            if (!RhinoMath.IsValidDouble(alpha)) return;
            if (!RhinoMath.IsValidDouble(lum)) return;
            if (!RhinoMath.IsValidDouble(chroma1)) return;
            if (!RhinoMath.IsValidDouble(chroma2)) return;

            // Channels reach ColorLAB exactly as given, with no clamping to the 0 to 1 ranges the
            // input descriptions state.
            Color colour = new Rhino.Display.ColorLAB(alpha, lum, chroma1, chroma2);
            DA.SetData(0, colour);
        }

        /// <summary>
        /// Combining primary with obscure keeps the component in the primary group but flags it as
        /// obscure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        public override Guid ComponentGuid { get { return new Guid("{F922ED44-6E4A-44a0-8B4B-4B4A46BDFE29}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.CieLAB_24x24; } }
    }
}
