/*
 * Joins any number of optional text inputs into one result, with a user-set separator between
 * them. The separator lives in m_join. The context-menu text box edits it, Write and Read store it
 * in the file, and SolveInstance both uses it and shows it on the component as a message. The
 * variable-parameter members let users add and remove fragment inputs, and
 * VariableParameterMaintenance relabels all inputs after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace MathComponents.StringComponents
{
    public class Component_Concatenate : GH_Component, IGH_InitCodeAware, IGH_VariableParameterComponent
    {

        #region members

        /// <summary>
        /// Separator placed between fragments. An empty value means plain concatenation. It is
        /// saved under the "JoinSeparator" key.
        /// </summary>
        private string m_join = string.Empty;

        #endregion

        #region constructor n stuff

        public Component_Concatenate()
          : base("Concatenate", "Concat", "Concatenate some fragments of text", "Sets", "Text")
        { }

        /// <summary>
        /// Puts the init code into the second input. If it cannot be assigned as written, it is
        /// retried wrapped in double quotes, so bare text such as abc is taken as the literal
        /// "abc".
        /// </summary>
        public void SetInitCode(string code)
        {
            if (!AssignInitCodeToInputParameter(1, code))
                AssignInitCodeToInputParameter(1, "\"" + code + "\"");
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.StringConcatenation_24x24; }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{2013E425-8713-42e2-A661-B57E78840337}"); }
        }
        #endregion

        #region input/output

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Fragment A", "A", "First text fragment", GH_ParamAccess.item);
            pManager.AddTextParameter("Fragment B", "B", "Second text fragment", GH_ParamAccess.item);

            // Both inputs are optional, so the component still solves when only some fragments are
            // wired.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Result", "R", "Resulting text consisting of all the fragments", GH_ParamAccess.item);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var fragments = new List<string>();
            // Inputs with no data or a null value are skipped, so they add neither text nor an
            // extra separator. For example, A="x", B empty and C="y" with separator "-" give
            // "x-y".
            for (var i = 0; i <= Params.Input.Count - 1; i++)
            {
                var fragment = string.Empty;
                if (!DA.GetData(i, ref fragment)) continue;

                if (fragment == null) continue;
                fragments.Add(fragment);
            }

            if (m_join == null) m_join = string.Empty;

            DA.SetData(0, string.Join(m_join, fragments.ToArray()));

            if (m_join.Length == 0)
            {
                Message = null;
            }
            else
            {
                var join = m_join;
                // Separators longer than 8 characters are shown shortened to their first and last
                // 4 characters. For example, "abcdefghij" is shown as "abcd…ghij".
                if (m_join.Length > 8) join = m_join.Substring(0, 4) + "…" + m_join.Substring(m_join.Length - 4);
                Message = "\"" + join + "\"";
            }
        }

        #region serialisation

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // An empty separator is not written. Read then falls back to the empty string it sets
            // before reading.
            if (!string.IsNullOrEmpty(m_join)) writer.SetString("JoinSeparator", m_join);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Reset first, so a file without the key leaves the separator empty rather than
            // keeping the current value.
            m_join = string.Empty;
            reader.TryGetString("JoinSeparator", ref m_join);
            return base.Read(reader);
        }

        #endregion

        #region context menu

        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            var item = Menu_AppendItem(menu, "Seperator");
            var box = Menu_AppendTextItem(item.DropDown, m_join, Menu_SegmentKeydown, null, true);
            box.ToolTipText = "This text will be inserted in between the fragments";
        }

        /// <summary>
        /// Runs on each key press in the menu text box. Unchanged text is ignored, so no undo
        /// record or re-solve happens. Otherwise the undo record is taken before m_join changes,
        /// and then the solution is expired so it recomputes with the new separator.
        /// </summary>
        private void Menu_SegmentKeydown(Grasshopper.GUI.GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (sender.Text == m_join) return;
            RecordUndoEvent("Join Separator");
            m_join = sender.Text;
            ExpireSolution(true);
        }

        #endregion

        #region IGH_VariableParameterComponent

        public bool CanInsertParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input;
        }
        public bool CanRemoveParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            // Refuses removal when fewer than two inputs exist, so at least one fragment input
            // always remains.
            if (Params.Input.Count < 2) return false;
            return true;
        }
        public IGH_Param CreateParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            var param = new Param_String();
            // The nickname is taken from the alphabet, unique among the current inputs, and reused
            // in the name, e.g. "Fragment C".
            param.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Params.Input);
            param.Name = "Fragment " + param.NickName;
            param.Optional = true;
            return param;
        }
        public bool DestroyParameter(Grasshopper.Kernel.GH_ParameterSide side, int index)
        {
            return true;
        }
        public void VariableParameterMaintenance()
        {
            for (var i = 0; i <= Params.Input.Count - 1; i++)
            {
                var param = Params.Input[i];
                param.Optional = true;

                if (i == 0)
                    param.Description = "First text fragment";
                else if (i == 1)
                    param.Description = "Second text fragment";
                else if (i == 2)
                    param.Description = "Third text fragment";
                else
                    param.Description = "Additional text fragment";
            }
        }

        #endregion
    }
}
