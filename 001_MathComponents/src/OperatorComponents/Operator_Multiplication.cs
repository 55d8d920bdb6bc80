/*
 * Implements multiplication on top of the generic operator's type dispatch. It defines products
 * for integers, numbers, complex numbers, vector/number, point/number and vector/vector pairs, and
 * colours with colours or numbers. Colour results are computed as fractions of 255 and passed to
 * the double overload of ColourFromARGB. Pairs not overridden, such as point × point or point ×
 * vector, fall back to the base error hooks.
 */
using System;

using GH = Grasshopper;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using MathComponents.ColourComponents;

namespace MathComponents.OperatorComponents
{
    public class Operator_Multiplication : AbstractGenericOperator
    {
        public Operator_Multiplication()
            : base("Multiplication", "A×B", "Mathematical multiplication") { }

        protected override System.Drawing.Bitmap Icon {
            get { return Properties.Resources.Multiplication_24x24; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{B8963BB1-AA57-476e-A20E-ED6CF635A49C}"); }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.primary; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("A", "A", "First item for multiplication", GH_ParamAccess.item);
            pManager.AddGenericParameter("B", "B", "Second item for multiplication", GH_ParamAccess.item);
        }

        /// <summary>
        /// Multiplies in 64-bit to catch overflow. For example, 65536 × 65536 = 4294967296 exceeds
        /// Int32.MaxValue and is returned as a double; products in range come back as int.
        /// </summary>
        protected override object IntInt(int A, int B)
        {
            Int64 a = Convert.ToInt64(A) * Convert.ToInt64(B);
            if (a > Int32.MaxValue || a < Int32.MinValue) return Convert.ToDouble(a);
            return Convert.ToInt32(a);

        }
        protected override object NumNum(double A, double B)
        {
            return A * B;
        }
        protected override object VecVec(Rhino.Geometry.Vector3d A, Rhino.Geometry.Vector3d B)
        {
            // Vector3d × Vector3d in RhinoCommon is the dot product, so this returns a number, not
            // a vector.
            return A * B;
        }
        protected override object NumVec(double A, Rhino.Geometry.Vector3d B)
        {
            // Scales every vector component by the number; the order of operands does not change
            // the result.
            return A * B;
        }
        protected override object VecNum(Rhino.Geometry.Vector3d A, double B)
        {
            return A * B;
        }

		/// <summary>
		/// Scales each coordinate by the number, which scales the point about the world origin.
		/// </summary>
		protected override object PtNum(Rhino.Geometry.Point3d A, double B)
        {
            return A * B;
        }

		 protected override object NumPt(double A, Rhino.Geometry.Point3d B)
        {
            return A * B;
        }

        protected override object CpxCpx(Grasshopper.Kernel.Types.Complex A, Grasshopper.Kernel.Types.Complex B)
        {
            return A * B;
        }
        protected override object ColCol(System.Drawing.Color A, System.Drawing.Color B)
        {
            // Each channel is normalised to 0–1 on both sides before multiplying. For example, R
            // 255 and 128 give 1.0 × 0.502 ≈ 0.502, so the product never exceeds either input.
            double rA = OneOver255 * A.A * (OneOver255 * B.A);
            double rR = OneOver255 * A.R * (OneOver255 * B.R);
            double rG = OneOver255 * A.G * (OneOver255 * B.G);
            double rB = OneOver255 * A.B * (OneOver255 * B.B);

            return ColourUtil.ColourFromARGB(rA, rR, rG, rB);
        }
        protected override object NumCol(double A, System.Drawing.Color B)
        {
            // Scales each channel by A and expresses it as a fraction of 255. For example, R = 100
            // and A = 2 give 200/255 ≈ 0.784; factors above about 255/channel push the value above
            // 1.
            double rA = B.A * A * OneOver255;
            double rR = B.R * A * OneOver255;
            double rG = B.G * A * OneOver255;
            double rB = B.B * A * OneOver255;

            return ColourUtil.ColourFromARGB(rA, rR, rG, rB);
        }
        protected override object ColNum(System.Drawing.Color A, double B)
        {
            // Same as NumCol with the operands swapped, so colour × number and number × colour
            // agree.
            double rA = A.A * B * OneOver255;
            double rR = A.R * B * OneOver255;
            double rG = A.G * B * OneOver255;
            double rB = A.B * B * OneOver255;

            return ColourUtil.ColourFromARGB(rA, rR, rG, rB);
        }

        /// <summary>
        /// Equals 1/255, converting 0–255 channel values into fractions.
        /// </summary>
        private static double OneOver255 = 0.00392156862745098;
    }
}
