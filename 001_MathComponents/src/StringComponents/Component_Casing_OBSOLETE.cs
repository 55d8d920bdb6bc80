/*
 * Produces upper- and lower-case copies of one text value using invariant-culture rules only, with
 * no culture input. Hidden exposure keeps it off the component panels, and its distinct Guid still
 * identifies it in saved documents.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.StringComponents
{
    public class Component_Casing_OBSOLETE : GH_Component
    {
        public Component_Casing_OBSOLETE()
          : base("Text Case", "Case", "Change the CaSiNg of a piece of text", "Sets", "Text")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringCasing_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{BDD2A14A-1302-4152-A484-7198716D1A11}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to operate on.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Upper Case", "U", "Upper case representation of S", GH_ParamAccess.item);
            pManager.AddTextParameter("Lower Case", "L", "Lower case representation of S", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            if (!DA.GetData(0, ref text)) return;
            // A null text ends the solve before the casing calls, so both outputs stay empty.
            if (text == null) return;
            // Invariant rules give the same result whatever the system locale. For example, "abc"
            // becomes "ABC" and "abc".
            DA.SetData(0, text.ToUpperInvariant());
            DA.SetData(1, text.ToLowerInvariant());
        }
    }
}
