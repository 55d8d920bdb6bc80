/*
 * Splits a two-dimensional domain into its four limits as separate numbers. SolveInstance reads
 * one GH_Interval2D and stops with no output if it is missing or invalid. Otherwise it writes the
 * u minimum, u maximum, v minimum and v maximum to outputs 0 to 3, so the output indices must stay
 * in step with the registration order in RegisterOutputParams.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using MathComponents.Properties;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.DomainComponents
{
    public class Component_Deconstruct2DInterval_Numeric : GH_Component
    {
        public Component_Deconstruct2DInterval_Numeric()
          : base("Deconstruct Domain²", "DeDom2Num", "Deconstruct a two-dimensional domain into four numbers", "Maths", "Domain")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddInterval2DParameter("Domain", "I", "Base domain", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("U min", "U0", "Lower limit of domain in {u} direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("U max", "U1", "Upper limit of domain in {u} direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("V min", "V0", "Lower limit of domain in {v} direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("V max", "V1", "Upper limit of domain in {v} direction", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Interval2D U = null;
            if (!DA.GetData(0, ref U)) return;
            // An invalid domain leaves all four outputs unset rather than emitting some of the
            // values.
            if (!U.IsValid) return;

            // Each SetData index matches one output registered above, in the order U0, U1, V0, V1.
            DA.SetData(0, new GH_Number(U.Value.U0));
            DA.SetData(1, new GH_Number(U.Value.U1));
            DA.SetData(2, new GH_Number(U.Value.V0));
            DA.SetData(3, new GH_Number(U.Value.V1));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Decompose2DIntervalNumeric_24x24; }
        }

        public override Guid ComponentGuid
        {
            // This GUID identifies the component in saved definitions, so changing it stops
            // existing files from finding it.
            get { return new Guid("{47C30F9D-B685-4d4d-9B20-5B60E48D5AF8}"); }
        }
    }
}
