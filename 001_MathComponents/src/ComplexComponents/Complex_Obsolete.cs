using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ComplexComponents
{
    public class Component_Square_OBSOLETE : AbstractComplexFunction
    {
        public Component_Square_OBSOLETE()
            : base("Square", "Sqr", "Compute the square of a complex number.", "Complex", "Polynomials")
        { }

        protected override Complex PerformOperation(Complex x)
        {
            // Kept only so that old files which reference this GUID still load. Hidden exposure
            // keeps it out of the toolbar.
            return x.Square();
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0B0F1203-2EA8-4250-A45A-CCA7AD2E5B76}"); }
        }
    }

    public class Component_SquareRoot_OBSOLETE : AbstractComplexFunction
    {
        public Component_SquareRoot_OBSOLETE()
            : base("Square Root", "Sqrt", "Compute the square-root of a complex number.", "Complex", "Polynomials")
        { }

        protected override Complex PerformOperation(Complex x)
        {
            // Same as the squaring component above: kept for loading old files and hidden from the
            // toolbar.
            return x.SquareRoot();
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return null; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5A22DC1A-907C-4e2f-B8DA-0E496C4E25BB}"); }
        }
    }
}
