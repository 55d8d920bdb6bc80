/*
 * Splits a one-dimensional domain into Count equal, consecutive sub-domains. The domain input
 * defaults to 0 to 1 and the count defaults to 10. SolveInstance returns without output on missing
 * data, an invalid domain or a count below one. Otherwise it maps each pair of fractions (i-1)/N
 * and i/N through ParameterAt and outputs the resulting intervals in order.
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
    public class Component_DivideInterval : GH_Component
    {
        public Component_DivideInterval()
          : base("Divide Domain", "Div", "Divide a domain into equal segments.", "Maths", "Domain")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "I", "Base domain", GH_ParamAccess.item, new Interval(0.0, 1.0));
            pManager.AddIntegerParameter("Count", "C", "Number of segments", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntervalParameter("Segments", "S", "Division segments", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Interval I = new Interval();
            int count = 0;

            if (!DA.GetData(0, ref I)) return;
            if (!DA.GetData(1, ref count)) return;
            if (!I.IsValid) return;
            if (count < 1) return;

            int N = count;

            List<GH_Interval> S = new List<GH_Interval>();
            for (int i = 1; i <= N; i++)
            {
                // With N 4 on a domain from 10 to 20, the second segment (i 2) uses t1 0.25 and t2
                // 0.5, which gives the interval 12.5 to 15.
                double t1 = (i - 1) / (double)N;
                double t2 = (i - 0) / (double)N;

                // ParameterAt interpolates from the domain's start to its end, so a decreasing
                // domain yields decreasing segments. Each segment's end equals the next segment's
                // start exactly, because both come from the same fraction i/N.
                double a = I.ParameterAt(t1);
                double b = I.ParameterAt(t2);

                S.Add(new GH_Interval(new Interval(a, b)));

            }

            DA.SetDataList(0, S);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.DivideInterval_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{75EF4190-91A2-42d9-A245-32A7162B0384}"); }
        }
    }
}
