/*
 * Removes whitespace from the start, the end, or both ends of one text, with each side switched by
 * its own boolean input.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;

namespace MathComponents.StringComponents
{
    public class Component_TextTrim : GH_Component
    {
        public Component_TextTrim()
          : base("Text Trim", "Trim", "Remove whitespace characters from the start and end of some text.", "Sets", "Text")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringTrim_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{E4CB7168-5E32-4c54-B425-5A31C6FD685A}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to split.", GH_ParamAccess.item);
            // Both switches default to true, so an unwired component trims both ends.
            pManager.AddBooleanParameter("Start", "S", "Trim whitespace at start.", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("End", "E", "Trim whitespace at end.", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Result", "R", "Trimmed text.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            var trimStart = false;
            var trimEnd = false;

            if (!DA.GetData(0, ref text)) return;
            // All three inputs must deliver data, or no result is produced.
            if (!DA.GetData(1, ref trimStart)) return;
            if (!DA.GetData(2, ref trimEnd)) return;

            // Each side is trimmed separately. For example, "  ab  " gives "ab  " with only Start
            // on, "  ab" with only End on, and stays unchanged with both off.
            if (trimStart) text = text.TrimStart();
            if (trimEnd) text = text.TrimEnd();

            DA.SetData(0, text);
        }
    }
}
