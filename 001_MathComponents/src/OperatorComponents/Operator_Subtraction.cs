/*
 * Implements subtraction on top of the generic operator's type dispatch. It defines differences
 * for integers, numbers, complex numbers, point/vector combinations and colours. Pairs not
 * overridden, such as point minus number, fall back to the base error hooks.
 */
using System;
using System.Linq;

using GH = Grasshopper;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using MathComponents.ColourComponents;
using System.Drawing;


namespace MathComponents.OperatorComponents
{
    public class Operator_Subtraction : AbstractGenericOperator
    {
        public Operator_Subtraction()
            : base("Subtraction", "A-B", "Mathematical subtraction") { }
        protected override System.Drawing.Bitmap Icon {
            get { return Properties.Resources.Subtraction_24x24; }
        }

        public override Guid ComponentGuid {
            get { return new Guid("{2C56AB33-C7CC-4129-886C-D5856B714010}"); }
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.primary; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // item subtract from is minuend, item to subtract is subtrahend
            pManager.AddGenericParameter("A", "A", "Item to subtract from (minuend)", GH_ParamAccess.item);
            // A at index 0 is the minuend and B at index 1 the subtrahend; swapping the
            // registration order would reverse every result.
            pManager.AddGenericParameter("B", "B", "Item to subtract (subtrahend)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Subtracts in 64-bit so the result cannot wrap. For example, -2147483648 - 1 =
        /// -2147483649 is below Int32.MinValue and is returned as a double.
        /// </summary>
        protected override object IntInt(int A, int B)
        {
            Int64 a = Convert.ToInt64(A) - Convert.ToInt64(B);
            if (a > Int32.MaxValue || a < Int32.MinValue) return Convert.ToDouble(a);
            return Convert.ToInt32(a); 
        }
        protected override object NumNum(double A, double B)
        {
            return A - B;
        }
        /// <summary>
        /// Point minus point gives the Vector3d pointing from B to A, not a point.
        /// </summary>
        protected override object PtPt(Rhino.Geometry.Point3d A, Rhino.Geometry.Point3d B)
        {
            return A - B;
        }
        protected override object VecVec(Rhino.Geometry.Vector3d A, Rhino.Geometry.Vector3d B)
        {
            return A - B;
        }
        /// <summary>
        /// Moves the point backwards along the vector, giving a Point3d.
        /// </summary>
        protected override object PtVec(Rhino.Geometry.Point3d A, Rhino.Geometry.Vector3d B)
        {
            return A - B;
        }
        protected override object VecPt(Rhino.Geometry.Vector3d A, Rhino.Geometry.Point3d B)
        {
            // B is turned into its position vector before subtracting, so the result is a
            // Vector3d.
            return A - new Vector3d(B);
        }
        protected override object CpxCpx(Grasshopper.Kernel.Types.Complex A, Grasshopper.Kernel.Types.Complex B)
        {
            return A - B;
        }
        protected override object ColCol(System.Drawing.Color A, System.Drawing.Color B)
        {
            int rA = A.A;
            int rR = A.R;
            int rG = A.G;
            int rB = A.B;

            int bA = B.A;
            int bR = B.R;
            int bG = B.G;
            int bB = B.B;

            // Channels, alpha included, are subtracted one by one and can go negative (e.g. 50 -
            // 100 = -50); such values are left to ColourUtil.ColourFromARGB's integer overload.
            int rsA = rA - bA;
            int rsR = rR - bR;
            int rsG = rG - bG;
            int rsB = rB - bB;

            return ColourUtil.ColourFromARGB(rsA, rsR, rsG, rsB);
        }
    }
}
