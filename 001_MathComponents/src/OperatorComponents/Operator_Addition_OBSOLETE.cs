/*
 * Implements addition on top of the generic operator's type dispatch, defining sums for integers,
 * numbers, complex numbers, point/vector combinations and colours; other pairs fall through to the
 * base error hooks. The component is hidden from the toolbar.
 */
using System;

using GH = Grasshopper;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using MathComponents.ColourComponents;
using System.Drawing;

using Rhino.Geometry;

namespace MathComponents.OperatorComponents
{
    public class Operator_Addition_OBSOLETE : AbstractGenericOperator
    {
        public Operator_Addition_OBSOLETE()
            : base("Addition", "A+B", "Mathematical addition") { }

        protected override System.Drawing.Bitmap Icon {
            get { return Properties.Resources.Addition_24x24; }
        }

        public override Guid ComponentGuid {
            // The GUID is what saved definitions use to find this component, so it must stay
            // unchanged for existing files to load it.
            get { return new Guid("{D18DB32B-7099-4eea-85C4-8BA675EE8EC3}"); }
        }

        public override GH_Exposure Exposure {
            // Hidden exposure keeps the component off the toolbar, while definitions that already
            // contain it can still load it by its GUID.
            get { return GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("A", "A", "First item for addition", GH_ParamAccess.item);
            pManager.AddGenericParameter("B", "B", "Second item for addition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Adds in 64-bit so the sum cannot wrap. For example, 2147483647 + 1 = 2147483648 exceeds
        /// Int32.MaxValue and is returned as the double 2147483648.0 instead of an int.
        /// </summary>
        protected override object IntInt(int A, int B)
        {
            Int64 a = Convert.ToInt64(A) + Convert.ToInt64(B);
            if (a > Int32.MaxValue || a < Int32.MinValue) return Convert.ToDouble(a);
            return Convert.ToInt32(a);
        }
        protected override object NumNum(double A, double B)
        {
            return A + B;
        }
        protected override object PtPt(Rhino.Geometry.Point3d A, Rhino.Geometry.Point3d B)
        {
            return A + B;
        }
        protected override object VecVec(Rhino.Geometry.Vector3d A, Rhino.Geometry.Vector3d B)
        {
            return A + B;
        }
        protected override object PtVec(Rhino.Geometry.Point3d A, Rhino.Geometry.Vector3d B)
        {
            return A + B;
        }
        protected override object VecPt(Rhino.Geometry.Vector3d A, Rhino.Geometry.Point3d B)
        {
            return A + B;
        }
        protected override object CpxCpx(Grasshopper.Kernel.Types.Complex A, Grasshopper.Kernel.Types.Complex B)
        {
            return A + B;
        }
        /// <summary>
        /// Adds the colours channel by channel, alpha included. The sums can exceed 255 (e.g. 200 +
        /// 100 = 300); out-of-range values are left to ColourUtil.ColourFromARGB's integer
        /// overload.
        /// </summary>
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

            int rsA = rA + bA;
            int rsR = rR + bR;
            int rsG = rG + bG;
            int rsB = rB + bB;

            return ColourUtil.ColourFromARGB(rsA, rsR, rsG, rsB);
        }
    }
}
