/*
 * Copies part of a text, starting at a zero-based index and running for a given count or to the
 * end.
 */
using Grasshopper.Kernel;
using System;

namespace MathComponents.StringComponents
{
    public class Component_Fragment : GH_Component
    {
        public Component_Fragment()
          : base("Text Fragment", "Fragment", "Extract a fragment (subset) of some text", "Sets", "Text")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.SubString_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{07E0811F-034A-4504-BCA0-2D03B2C46217}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to operate on.", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Start", "i", "Zero based index of first character to copy.", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Count", "N", "Optional number of characters to copy. If blank, the entire remainder will be copied.", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Fragment", "F", "The resulting text fragment", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            int index = -1;
            // The value stays -1 when the optional Count input supplies nothing, and that selects
            // the copy-to-end branch.
            int count = -1;

            if (!DA.GetData(0, ref text)) return;
            if (!DA.GetData(1, ref index)) return;
            // The return value is ignored because Count is optional.
            DA.GetData(2, ref count);

            // Null text produces no output and no message.
            if (text == null) return;
            if (index < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Start index too low");
                return;
            }
            // The start must point at an existing character, so an empty text always reports too
            // high. For "abc", starts 0 to 2 are accepted.
            if (index >= text.Length)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Start index too high");
                return;
            }
            // Any negative count, not only the unset -1, copies the whole remainder. For example,
            // "abcdef" from 2 gives "cdef", and with count 3 it gives "cde".
            if (count < 0)
            {
                DA.SetData(0, text.Substring(index));
            }
            else
            {
                DA.SetData(0, text.Substring(index, count));
            }
        }
    }
}
