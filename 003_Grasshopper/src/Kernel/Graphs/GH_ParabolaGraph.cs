/*
 * Draws a parabolic distribution graph from two grips: O is the vertex and P is a second point on
 * the curve. ValueAt scales t so that the curve passes through both, giving
 * ((t−Ox)/(Px−Ox))²·(Py−Oy)+Oy. Moving grips calls UpdateEquation to copy their positions back
 * into the fields. Read reloads the fields and rebuilds the grips from them. Grips sharing the
 * same x make the graph invalid; it then evaluates to NaN and only a guide line is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.GUI;

namespace Grasshopper.Kernel.Graphs
{
    /// <summary>
    /// Provides the implementation for a parabolic distribution graph.
    /// </summary>
    public class GH_ParabolaGraph : GH_AbstractGraph
    {

        #region variables
        /// <summary>
        /// O is the vertex of the curve. By default it sits at (0.5, 0), since Oy is not set.
        /// </summary>
        double Ox = 0.5; double Oy;
        /// <summary>
        /// P fixes the width of the curve; at t = Px the value is exactly Py.
        /// </summary>
        double Px = 0.75; double Py = 0.25;
        #endregion

        #region constructors
        /// <summary>
        /// Create a new parabolic distribution curve.
        /// </summary>
        public GH_ParabolaGraph() : base("Parabola", "Parabolic distribution")
        {
        }
        #endregion

        #region evaluators
        protected override GH_AbstractGraph CreateDerivedDuplicate()
        {
            // Copies all four values so the duplicate evaluates the same curve.
            return new GH_ParabolaGraph() { Ox = Ox, Oy = Oy, Px = Px, Py = Py };
        }

        /// <summary>
        /// Computes the value of the parabolic distribution function.
        /// </summary>
        public override double ValueAt(double t)
        {
            // Equal x for both grips would divide by zero, so NaN is returned instead.
            if (Ox == Px) return double.NaN;

            // After this step t − Ox is the distance from the vertex relative to Px − Ox. With the
            // defaults and t = 1 this gives (1−0.5)/0.25 + 0.5 = 2.5.
            t = ((t - Ox) / (Px - Ox)) + Ox;

            double value = Math.Pow(t - Ox, 2);
            // Continuing the example: (2.5−0.5)² = 4, times (0.25−0) gives 1.0, and adding Oy = 0
            // leaves 1.0. For t = 0.75 the result is Py = 0.25.
            value *= (Py - Oy);
            value += Oy;
            return value;
        }
        #endregion

        #region Grips
        protected override void CreateGrips()
        {
            ClearGrips();
            // Grip 0 is O and grip 1 is P. UpdateEquation reads them back in this order.
            AddGrip(new GH_GraphGrip(Ox, Oy));
            AddGrip(new GH_GraphGrip(Px, Py));
        }
        protected override void UpdateEquation()
        {
            Ox = Grips[0].X;
            Oy = Grips[0].Y;
            Px = Grips[1].X;
            Py = Grips[1].Y;
        }
        #endregion

        #region properties
        public override bool IsValid
        {
            get { return Ox != Px; }
        }
        #endregion
        public override GH_GraphDrawInstruction Draw_PreRenderGraph(Graphics g, GH_GraphContainer cnt)
        {
            int x0 = Convert.ToInt32(cnt.ToRegionBox_x(Ox));

            // When the grips share an x, only a guide line at the vertex is drawn, and skip is
            // returned instead of none.
            if (Ox == Px)
            {
                Pen lit = GH_GraphContainer.Render_GuidePen();
                g.DrawLine(lit, x0, cnt.Region.Top, x0, cnt.Region.Bottom);
                lit.Dispose();
                return GH_GraphDrawInstruction.skip;
            }
            else
            {
                // Normal case: a faint dashed vertical line marks the vertex x.
                Pen lit = new Pen(Color.FromArgb(80, Color.Black));
                lit.DashPattern = new float[] { 2, 2 };

                g.DrawLine(lit, x0, cnt.Region.Top, x0, cnt.Region.Bottom);
                lit.Dispose();
            }

            return GH_GraphDrawInstruction.none;
        }

        #region properties
        public override Guid GraphTypeID
        {
            get { return new Guid("{30D3A94F-E362-43f1-9CE1-2E2DABBF7265}"); }
        }

        public override Image Icon_16x16
        {
            get { return Grasshopper.Resources.Res_ContextMenu.Graph_Parabola_16x16; }
        }
        #endregion

        #region serialization
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("Ox", Ox);
            writer.SetDouble("Oy", Oy);
            writer.SetDouble("Px", Px);
            writer.SetDouble("Py", Py);
            return true;
        }
        /// <summary>
        /// Grips are cleared first and rebuilt after loading, so they match the loaded values.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            ClearGrips();

            Ox = reader.GetDouble("Ox");
            Oy = reader.GetDouble("Oy");
            Px = reader.GetDouble("Px");
            Py = reader.GetDouble("Py");

            CreateGrips();

            return true;
        }
        #endregion


    }
}
