/*
 * Splits one text into a list of fragments wherever any of the given separator characters occurs.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.StringComponents
{
    public class Component_TextSplit : GH_Component, IGH_InitCodeAware
    {
        public Component_TextSplit()
          : base("Text Split", "Split", "Split some text into fragments using separators", "Sets", "Text")
        { }
        public void SetInitCode(string code)
        {
            // Init code sets the separator input.
            AssignInitCodeToInputParameter(1, code);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringSplit_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{04887D01-504C-480e-B2A2-01EA19CC5922}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to split.", GH_ParamAccess.item);
            // Each character of this text acts as its own separator; the text is not matched as a
            // whole.
            pManager.AddTextParameter("Separators", "C", "Separator characters.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Result", "R", "Resulting text fragments", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            string sep = null;
            if (!DA.GetData(0, ref text)) return;
            // Both inputs are required. Without either one, nothing is output.
            if (!DA.GetData(1, ref sep)) return;

            // Adjacent separators produce empty fragments, which are kept. For example, "a,,b"
            // with "," gives "a", "", "b". An empty separator text makes Split break on
            // whitespace.
            string[] textfrags = text.Split(sep.ToCharArray());
            DA.SetDataList(0, textfrags);
        }
    }
}
