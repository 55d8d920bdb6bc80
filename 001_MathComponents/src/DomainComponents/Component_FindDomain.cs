/*
 * Searches a list of one-dimensional domains for the first one that contains a number, and also
 * reports which domain lies closest. SolveInstance scans the list once, in order. The first
 * containing domain ends the scan and is written to both outputs. If no domain contains the
 * number, Index is -1 and Neighbour is the domain with the smallest gap between the number and its
 * nearer end, with the earliest one winning ties. A number that is not a valid double, such as
 * NaN, yields -1 on both outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using MathComponents.Properties;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.DomainComponents
{
    public class Component_FindDomain : GH_Component
    {
        public Component_FindDomain()
          : base("Find Domain", "FDom", "Find the first domain that contains a specific value", "Maths", "Domain")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.FindInterval_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0B5C7FAD-0473-41aa-BF52-D7A861DCAA29}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domains", "D", "Collection of domains to search", GH_ParamAccess.list);
            pManager.AddNumberParameter("Number", "N", "Number to test", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Strict", "S", "Strict comparison, if true then the value must be on the interior of a domain", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Index of first domain that includes the specified value", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Neighbour", "N", "Index of domain that is closest to the specified value", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Interval> D = new List<Interval>();
            double N = double.NaN;
            bool S = false;

            if (!DA.GetDataList(0, D)) return;
            if (!DA.GetData(1, ref N)) return;
            if (!DA.GetData(2, ref S)) return;

            // An empty list produces no output at all, unlike an invalid number, which produces -1
            // on both outputs.
            if (D.Count == 0) return;

            if (!Rhino.RhinoMath.IsValidDouble(N))
            {
                DA.SetData(0, -1);
                DA.SetData(1, -1);
                return;
            }

            double neighbourRadius = double.MaxValue;
            int neighbour = -1;

            for (int i = 0; i <= D.Count - 1; i++)
            {
                // With S true, the ends are excluded, so a number equal to Min or Max does not
                // match here. It falls through to the distance test instead, where its gap is 0.
                if (D[i].IncludesParameter(N, S))
                {
                    DA.SetData(0, i);
                    DA.SetData(1, i);
                    return;
                }

                // For a number at or below Min the gap is Min minus N; otherwise it is N minus
                // Max. For the domain 2 to 5, both N 0 and N 7 give a gap of 2.
                double dN = 0.0;
                if (N <= D[i].Min)
                    dN = D[i].Min - N;
                else
                    dN = N - D[i].Max;

                // Strict less-than keeps the earlier domain when two gaps are equal.
                if (dN < neighbourRadius)
                {
                    neighbourRadius = dN;
                    neighbour = i;
                }
            }

            DA.SetData(0, -1);
            DA.SetData(1, neighbour);
        }
    }
}
