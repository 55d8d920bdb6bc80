/*
 * Draws a power distribution graph t^pow whose exponent is set by a single grip G. UpdateEquation
 * picks pow so that the curve passes through the grip, using pow = log base Gx of Gy. Edge
 * positions map to an exponent of 1 or ±infinity, and ValueAt turns those into a straight line or
 * a step. The exponent is saved along with the grip and read back as stored, not recomputed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.GUI;
using Grasshopper.Kernel;


namespace Grasshopper.Kernel.Graphs
{
    /// <summary>
    /// Provides the implementation for a power distribution graph.
    /// </summary>
    public class GH_PowerGraph : GH_AbstractGraph
    {

        #region variables
        /// <summary>
        /// The exponent in use. It can be ±infinity, which makes IsValid false and turns ValueAt
        /// into a step.
        /// </summary>
        double pow = 1.0;
        /// <summary>
        /// G is the grip position. By default (0.5, 0.5), which gives a straight line with pow = 1.
        /// </summary>
        double Gx = 0.5;
        double Gy = 0.5;
        #endregion

        #region constructors
        /// <summary>
        /// Create a new Power distribution curve.
        /// </summary>
        public GH_PowerGraph()
          : base("Power", "Power function distribution")
        {
        }
        #endregion

        #region evaluators
        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            return new GH_PowerGraph() { pow = pow, Gx = Gx, Gy = Gy };
        }
        /// <summary>
        /// Computes the value of the power distribution function.
        /// </summary>
        public override double ValueAt(double t)
        {
            // Exponent 0 gives a constant 1 for every t.
            if (pow == 0.0) return 1.0;
            if (pow == 1.0) return t;

            if (double.IsPositiveInfinity(pow))
            {
                // The +infinity limit of t^pow: 0 below t = 1, and 1 from t = 1 on.
                if (t < 1.0) return 0.0;
                return 1.0;
            }

            if (double.IsNegativeInfinity(pow))
            {
                // The −infinity limit is written as a step at 0: 0 for t ≤ 0 and 1 above.
                if (t <= 0.0) return 0.0;
                return 1.0;
            }

            if (double.IsNaN(pow)) return 0.0;
            return Math.Pow(t, pow);
        }
        #endregion

        #region Grips
        protected override void CreateGrips()
        {
            ClearGrips();
            AddGrip(new GH_GraphGrip(Gx, Gy));
        }
        protected override void UpdateEquation()
        {
            Gx = Grips[0].X;
            Gy = Grips[0].Y;

            // This check comes first, so a grip on the diagonal, including (0,0) and (1,1), always
            // gives a straight line.
            if (Gx == Gy)
            {
                pow = 1.0;
            }
            else if (Gx == 0 || Gy == 1.0)
            {
                pow = double.NegativeInfinity;
            }
            else if (Gx == 1.0 || Gy == 0.0)
            {
                pow = double.PositiveInfinity;
            }
            else
            {
                // Solves Gx^pow = Gy. For Gx = 0.25 and Gy = 0.5 this gives ln 0.5 / ln 0.25 =
                // 0.5, a square root curve. A negative Gx gives NaN, and ValueAt then returns 0.
                pow = Math.Log(Gy, Gx);
            }

            return;
        }
        #endregion

        #region properties
        public override bool IsValid
        {
            get
            {
                // Infinite or NaN exponents count as invalid, even though ValueAt still returns
                // step values for them.
                if (double.IsInfinity(pow)) return false;
                if (double.IsNaN(pow)) return false;
                return true;
            }
        }
        public override Guid GraphTypeID
        {
            get { return new Guid("{AC3E5C39-06E7-4c49-8906-2B02418A924C}"); }
        }

        public override Image Icon_16x16
        {
            get { return Grasshopper.Resources.Res_ContextMenu.Graph_Power_16x16; }
        }
        #endregion

        #region serialization
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("power", pow);
            writer.SetDouble("Gx", Gx);
            writer.SetDouble("Gy", Gy);
            return true;
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            ClearGrips();

            // pow is read as it was saved, not rebuilt from the grip, so the grip alone does not
            // set the curve after loading.
            pow = reader.GetDouble("power");
            Gx = reader.GetDouble("Gx");
            Gy = reader.GetDouble("Gy");

            CreateGrips();

            return true;
        }
        #endregion
    }
}
