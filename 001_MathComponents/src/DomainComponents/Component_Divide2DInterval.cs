/*
 * Divides a two-dimensional domain into a grid of u_count by v_count equal sub-domains.
 * SolveInstance needs all three inputs and a valid domain, and it rejects counts below one. It
 * then walks u strips in the outer loop and v segments in the inner loop, passing normalized
 * fractions through ParameterAt so that segment limits follow the domain's own direction. The
 * output is one flat list in u-major order: every v segment of the first u strip comes before any
 * segment of the next strip.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using MathComponents.Properties;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.DomainComponents
{
    public class Component_Divide2DInterval : GH_Component
    {
        public Component_Divide2DInterval()
          : base("Divide Domain²", "Divide", "Divides a two-dimensional domain into equal segments.", "Maths", "Domain")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddInterval2DParameter("Domain", "I", "Base domain", GH_ParamAccess.item);
            pManager.AddIntegerParameter("U Count", "U", "Number of segments in {u} direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("V Count", "V", "Number of segments in {v} direction", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddInterval2DParameter("Segments", "S", "Individual segments", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UVInterval I = new UVInterval();
            int u_count = -1;
            int v_count = -1;

            if (!DA.GetData(0, ref I)) return;
            if (!DA.GetData(1, ref u_count)) return;
            if (!DA.GetData(2, ref v_count)) return;
            if (!I.IsValid) return;

            // A count of zero or less returns with no output at all, rather than an empty list.
            if (u_count < 1 | v_count < 1) return;

            List<UVInterval> S = new List<UVInterval>();

            for (int i = 1; i <= u_count; i++)
            {
                // These are the normalized bounds of the i-th strip. With u_count 4 and i 2, u1 is
                // 0.25 and u2 is 0.5, which ParameterAt maps to 2.5 and 5 on a u domain from 0 to
                // 10.
                double u1 = (i - 1) / (double)u_count;
                double u2 = (i - 0) / (double)u_count;

                double ua = I.U.ParameterAt(u1);
                double ub = I.U.ParameterAt(u2);

                for (int j = 1; j <= v_count; j++)
                {
                    double v1 = (j - 1) / (double)v_count;
                    double v2 = j / (double)v_count;

                    double va = I.V.ParameterAt(v1);
                    double vb = I.V.ParameterAt(v2);

                    // Segment (i, j) lands at list index (i-1)*v_count + (j-1). For example, with
                    // v_count 3 the segment i 2, j 1 sits at index 3.
                    S.Add(new UVInterval(new Interval(ua, ub), new Interval(va, vb)));
                }
            }

            DA.SetDataList(0, S);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Divide2DInterval_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{75AC008B-1BC2-4edd-B967-667D628B9D24}"); }
        }
    }
}
