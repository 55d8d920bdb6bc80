/*
 * Breaks a text into one output item per character, with a matching list of each character's
 * numeric code.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

namespace MathComponents.StringComponents
{
    public class Component_TextToChars : GH_Component, IGH_InitCodeAware
    {
        public Component_TextToChars()
          : base("Characters", "Chars", "Break text into individual characters", "Sets", "Text")
        { }
        public void SetInitCode(string code)
        {
            // Init code sets the text input, which is the only input.
            AssignInitCodeToInputParameter(0, code);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringToChars_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{86503240-D884-43f9-9323-EFE30488A6E1}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Text to split.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Result", "C", "Resulting characters", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Unicode", "U", "Unicode value of character", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = null;
            if (!DA.GetData(0, ref text)) return;

            var characters = new List<string>();
            var codes = new List<int>();

            // Iterates UTF-16 code units, so both lists have text.Length items in the same order.
            // A character outside the Basic Multilingual Plane, such as many emoji, becomes two
            // items holding its surrogate halves.
            foreach (var c in text)
            {
                characters.Add(c.ToString());
                // The char converts implicitly to int, giving its code unit. For example, 'A'
                // gives 65.
                codes.Add(c);
            }

            DA.SetDataList(0, characters);
            DA.SetDataList(1, codes);
        }
    }
}
