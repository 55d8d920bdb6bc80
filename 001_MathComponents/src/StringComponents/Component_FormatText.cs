/*
 * Fills a .NET composite format string with values from a variable number of generic inputs, using
 * a chosen culture for formatting. Inputs 0 and 1 are the fixed format and culture, and every
 * later input is a data slot numbered from zero. VariableParameterMaintenance keeps each slot's
 * name equal to its placeholder number after registration and after each insert or removal.
 * SolveInstance collects one value per slot, in order, and hands them to string.Format with the
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.StringComponents
{
    public class Component_FormatText : GH_Component, IGH_VariableParameterComponent
    {
        public Component_FormatText()
        : base("Format", "Format", "Format some data using placeholders and formatting tags", "Sets", "Text")
        { }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.FormatString_24x24; }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{758D91A0-4AEC-47F8-9671-16739A8A2C5D}"); }
        }

        #region variable inputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Format", "F", "Text format", GH_ParamAccess.item);
            // The invariant culture is the default. For example, {0:F1} of 2.5 gives "2.5", not a
            // comma decimal, unless another culture is wired in.
            pManager.AddCultureParameter("Culture", "C", "Formatting culture", GH_ParamAccess.item, System.Globalization.CultureInfo.InvariantCulture);
            pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
            pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
            VariableParameterMaintenance();
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "T", "Formatted text", GH_ParamAccess.item);
        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string format = null;
            CultureInfo culture = null;
            if (!DA.GetData(0, ref format)) return;
            if (!DA.GetData(1, ref culture)) return;
            var data = new List<object>();
            // Data slots start at input 2, so the position in data is the index minus 2. For
            // example, input 3 fills {1}.
            for (var i = 2; i <= Params.Input.Count - 1; i++)
            {
                IGH_Goo item = null;
                // An input with no data keeps its slot as null, so later values stay on their own
                // placeholders.
                if (DA.GetData(i, ref item))
                {
                    if (item == null) data.Add(null);
                    else
                    {
                        // Unwrapping the goo to its script value lets the culture and format
                        // specifiers act on the underlying value rather than on the wrapper.
                        var variable = item.ScriptVariable();
                        if (variable != null) data.Add(variable);
                        else data.Add(variable);
                    }
                }
                else data.Add(null);
            }

            // A malformed format, or a placeholder with no matching slot, throws. The message
            // becomes a component error and the output stays unset.
            try { DA.SetData(0, string.Format(culture, format, data.ToArray())); }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message); return; }
        }

        #region IGH_VariableParameterComponent

        public bool CanInsertParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            // The format and culture inputs at indices 0 and 1 are fixed, so inserts and removals
            // only happen among the data slots.
            if (side == GH_ParameterSide.Output) return false;
            if (index == 0) return false;
            if (index == 1) return false;
            return true;
        }
        public bool CanRemoveParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            if (index == 0) return false;
            if (index == 1) return false;
            return true;
        }
        public IGH_Param CreateParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }
        public bool DestroyParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            return true;
        }
        /// <summary>
        /// Nicknames 0, 1, 2 and so on are locked, so a user cannot rename a slot away from the
        /// placeholder it fills.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (var i = 2; i <= Params.Input.Count - 1; i++)
            {
                var param = Params.Input[i];
                param.NickName = string.Format("{0}", i - 2);
                param.Name = string.Format("Data {0}", i - 2);
                param.Description = string.Format("Data to insert at {{{0}}} tags", i - 2);
                param.Optional = true;
                param.MutableNickName = false;
            }
        }

        #endregion
    }
}
