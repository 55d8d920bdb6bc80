/*
 * Converts between two numbers and a Rhino Interval. The construct component turns a start and an
 * end, defaulting to 0 and 1, into an Interval. The deconstruct component reads an Interval's T0
 * and T1 back out. Neither component sorts its values, so the start and end are passed through
 * exactly as given.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.DomainComponents
{
    public class Component_ConstructDomain : GH_Component
    {
        public Component_ConstructDomain() :
            base("Construct Domain", "Dom", "Create a numeric domain from two numeric extremes.", "Maths", "Domain")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The defaults give a unit domain from 0 to 1 when both inputs are unconnected.
            pManager.AddNumberParameter("Domain start", "A", "Start value of numeric domain", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Domain end", "B", "End value of numeric domain", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "I", "Numeric domain between {A} and {B}", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double a = 0, b = 0;

            if (!DA.GetData(0, ref a)) { return; }
            if (!DA.GetData(1, ref b)) { return; }

            // A is used as the start and B as the end without any reordering. A = 5, B = 2 yields
            // a domain from 5 to 2.
            DA.SetData(0, new Rhino.Geometry.Interval(a, b));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ComposeInterval_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{D1A28E95-CF96-4936-BF34-8BF142D731BF}"); }
        }
    }

    public class Component_DeconstructDomain : GH_Component
    {
        public Component_DeconstructDomain() :
            base("Deconstruct Domain", "DeDomain", "Deconstruct a numeric domain into its component parts.", "Maths", "Domain")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "I", "Base domain", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Start", "S", "Start of domain", GH_ParamAccess.item);
            pManager.AddNumberParameter("End", "E", "End of domain", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Interval iVal = null;

            // No interval means no outputs are set.
            if (!DA.GetData(0, ref iVal)) { return; }

            // T0 and T1 are returned as stored, so a domain from 5 to 2 gives Start 5 and End 2.
            DA.SetData(0, iVal.Value.T0);
            DA.SetData(1, iVal.Value.T1);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.DecomposeInterval_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{825EA536-AEBB-41e9-AF32-8BAEB2ECB590}"); }
        }
    }
}
