/*
 * Fills a .NET composite format string with values from a variable number of generic inputs,
 * formatting under the current culture. Input 0 is the fixed format. Each later input is a data
 * slot whose nickname is its placeholder number. VariableParameterMaintenance keeps those
 * nicknames in step after registration and after every insert or removal. SolveInstance collects
 * one value per slot, in order, and passes them to string.Format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.StringComponents
{
    [Obsolete]
    public class Component_FormatString_OBSOLETE : GH_Component, IGH_VariableParameterComponent
    {
        public Component_FormatString_OBSOLETE()
        : base("Format", "Format", "Format some text using placeholders and formatting tags", "Sets", "Text")
        { }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.FormatString_24x24; }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{C8203C3C-6BCD-4f8c-A906-BEFD92EBF0CB}"); }
        }

        #region variable inputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Format", "F", "Text format", GH_ParamAccess.item);
            // There are two data slots by default. The maintenance call below fills in their empty
            // names.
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
            if (!DA.GetData(0, ref format)) return;
            var data = new List<object>();
            // The position in data equals the input index minus 1, which is the placeholder
            // number. For example, input 2 fills {1}.
            for (var i = 1; i <= Params.Input.Count - 1; i++)
            {
                IGH_Goo item = null;
                // An input with no data keeps its slot as null, so later values stay at their
                // own placeholders.
                if (DA.GetData(i, ref item))
                {
                    if (item == null) data.Add(null);
                    else
                    {
                        // Goo values are unwrapped to their script values, so format specifiers
                        // such as {0:F2} act on the underlying number rather than on the wrapper.
                        var variable = item.ScriptVariable();
                        if (variable != null) data.Add(variable);
                        else data.Add(variable);
                    }
                }
                else data.Add(null);
            }

            // A bad format string, or a placeholder beyond the supplied values, makes
            // string.Format throw. For example, "{3}" with three data slots throws. The message
            // becomes an error on the component and no output is set.
            try { DA.SetData(0, string.Format(format, data.ToArray())); }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message); return; }
        }

        #region IGH_VariableParameterComponent

        public bool CanInsertParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            // Index 0 holds the format input, so nothing can be inserted before it and it cannot
            // be removed.
            if (index == 0) return false;
            return true;
        }
        public bool CanRemoveParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            if (index == 0) return false;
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
        /// Renumbers every data slot from zero after each change. For example, after input 1 is
        /// removed, the slot formerly named "1" becomes "0". Nicknames are locked so they keep
        /// matching their placeholders.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            for (var i = 1; i <= Params.Input.Count - 1; i++)
            {
                var param = Params.Input[i];
                param.NickName = string.Format("{0}", i - 1);
                param.Name = string.Format("Data {0}", i - 1);
                param.Description = string.Format("Data to insert at {{{0}}} tags", i - 1);
                param.Optional = true;
                param.MutableNickName = false;
            }
        }

        #endregion
    }
}
