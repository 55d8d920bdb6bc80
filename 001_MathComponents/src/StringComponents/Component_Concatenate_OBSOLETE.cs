/*
 * Appends one text value to another, using exactly two fixed inputs and no separator. Hidden
 * exposure keeps it off the panels, and its Guid still identifies it in saved documents.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.StringComponents
{
    public class Component_Concatenate_OBSOLETE : GH_Component, IGH_InitCodeAware
    {
        public Component_Concatenate_OBSOLETE()
          : base("Concatenate", "Concat", "Concatenate two fragments of text", "Sets", "Text")
        { }
        public void SetInitCode(string code)
        {
            // Init code goes into the second input as given, with no quoting retry.
            AssignInitCodeToInputParameter(1, code);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringConcatenation_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{01CBD6E3-CCBE-4c24-BAEB-46E10553E18B}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Start", "A", "Text to append to.", GH_ParamAccess.item);
            pManager.AddTextParameter("End", "B", "Text to append.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Result", "R", "Resulting text consisting of A+B", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string a = null;
            string b = null;
            // Both inputs are required. If either delivers no data, no result is produced.
            if (!DA.GetData(0, ref a)) return;
            if (!DA.GetData(1, ref b)) return;

            // The format places A directly before B, so "ab" and "cd" give "abcd". A null value
            // formats as empty.
            DA.SetData(0, string.Format("{0}{1}", a, b));
        }
    }
}
