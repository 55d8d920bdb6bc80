/*
 * Produces upper- and lower-case copies of one text value, using the casing rules of a chosen
 * culture. Grasshopper registers the text and culture inputs, then calls SolveInstance once per
 * item. Both outputs come from the same input text, so they stay paired item for item.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Globalization;

namespace MathComponents.StringComponents
{
    public class Component_Casing : GH_Component
    {
        public Component_Casing()
          : base("Text Case", "Case", "Change the CaSiNg of a piece of text", "Sets", "Text")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringCasing_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{B1991128-8BF1-4DEA-8497-4B7188A64E9D}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to modify", GH_ParamAccess.item);
            // The default is the invariant culture, so casing does not depend on the locale unless
            // a culture is wired in. Under Turkish rules, for example, "i" becomes a dotted
            // capital "İ".
            pManager.AddCultureParameter("Culture", "C", "Cultural rules for text casing", GH_ParamAccess.item, CultureInfo.InvariantCulture);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Upper Case", "U", "Upper case representation of T", GH_ParamAccess.item);
            pManager.AddTextParameter("Lower Case", "L", "Lower case representation of T", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            CultureInfo culture = null;
            // If either input fails to deliver data, the solve stops with no outputs set.
            if (!DA.GetData(0, ref text)) return;
            if (!DA.GetData(1, ref culture)) return;

            DA.SetData(0, text.ToUpper(culture));
            DA.SetData(1, text.ToLower(culture));
        }
    }
}
