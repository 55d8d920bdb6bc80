/*
 * Implements division on top of the generic operator's type dispatch. It defines quotients for
 * integers, numbers, complex numbers, and a vector, point or colour divided by a number. Every
 * real divisor is checked for exactly zero first, and a zero divisor produces an error and no
 * result. Pairs not overridden, such as a number divided by a vector, fall back to the base error
 * hooks.
 */
using System;

using GH = Grasshopper;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using System.Drawing;
using MathComponents.ColourComponents;

using Rhino.Geometry;


namespace MathComponents.OperatorComponents
{
    public class Operator_Division : AbstractGenericOperator
    {
        public Operator_Division()
            : base("Division", "A/B", "Mathematical division") { }

        protected override System.Drawing.Bitmap Icon {
            get { return Properties.Resources.Division_24x24; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{9C85271F-89FA-4e9f-9F4A-D75802120CCC}"); }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.primary; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // item to divide is dividend; item to divide with is divisor
            pManager.AddGenericParameter("A", "A", "Item to divide (dividend)", GH_ParamAccess.item);
            pManager.AddGenericParameter("B", "B", "Item to divide with (divisor)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Multiplying by 1.0d makes the division floating-point, so 7 / 2 yields 3.5 rather than 3
        /// and the result is always a double.
        /// </summary>
        protected override object IntInt(int A, int B)
        {
            if (B == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
                return null;
            } else
                return 1.0d * A / B;
        }
        protected override object NumNum(double A, double B)
        {
			// Only an exact zero is rejected; very small nonzero divisors pass and can give very
			// large results.
			if (B == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
                return null;
            } else
                return A / B;
        }

         /// <summary>
         /// Divides each vector component by B; A and B are the left and right inputs, so only
         /// vector ÷ number is defined.
         /// </summary>
         protected override object VecNum(Vector3d A, double B)
        {
			if (B == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
                return null;
            } else
                return A / B;
        }

          /// <summary>
          /// Divides each coordinate of the point by B, scaling it toward the origin.
          /// </summary>
          protected override object PtNum(Point3d A, double B)
        {
			if (B == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
                return null;
            } else
                return A / B;
        }


        /// <summary>
        /// Complex division has no zero check here; a zero divisor's outcome depends on the Complex
        /// division operator.
        /// </summary>
        protected override object CpxCpx(Grasshopper.Kernel.Types.Complex A, Grasshopper.Kernel.Types.Complex B)
        {
            return A / B;
        }
        protected override object ColNum(System.Drawing.Color A, double B)
        {
			if (B == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
                return null;
            } 

            // Each channel is divided by B and then multiplied by _255, giving a fraction of 255.
            // For example, R = 255 and B = 2 give 127.5, then 0.5, which is passed to the double
            // overload of ColourFromARGB.
            double rA = A.A / B;
            double rR = A.R / B;
            double rG = A.G / B;
            double rB = A.B / B;

            return ColourUtil.ColourFromARGB(rA * _255, rR * _255, rG * _255, rB * _255);
        }

        /// <summary>
        /// Equals 1/255, the factor that turns a 0–255 channel value into a fraction.
        /// </summary>
        private static double _255 = 0.00392156862745098;
    }
}
