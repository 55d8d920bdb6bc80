using System;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.ExpressionComponents
{
    /// <summary>
    /// Text input that holds the expression of an expression component; double clicking the
    /// component opens the expression editor on its text.
    /// </summary>
    public class ExpressionParameter : Param_String
    {
        public ExpressionParameter()
        {
            Name = "Expression";
            NickName = "F";
            Description = "Contains an expression";
            Category = "Maths";
            SubCategory = "Script";
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A28B1F59-C301-468E-8A8B-0611A2A752FB}"); }
        }

        /// <summary>
        /// The first text in the persistent data is the expression; empty when there is none.
        /// </summary>
        private string StoredExpression
        {
            get
            {
                GH_String text = PersistentData.FirstItem(true);
                if (text == null || text.Value == null) return string.Empty;
                return text.Value;
            }
        }

        /// <summary>
        /// Opens the editor with the stored expression and the owner's variables (the variant
        /// inputs, by nickname, with their first value); OK replaces the stored expression.
        /// </summary>
        public void DisplayExpressionEditor()
        {
            TriggerAutoSave();

            GH_ExpressionEditor ed = new GH_ExpressionEditor();
            ed.PreviewDelegate = new GH_ExpressionEditor.GH_PreviewExpression(EditorPreview);

            IGH_Component owner = Attributes == null ? null : Attributes.GetTopLevel.DocObject as IGH_Component;
            if (owner != null)
            {
                foreach (IGH_Param param in owner.Params.Input)
                {
                    VariantParameter vp = param as VariantParameter;
                    if (vp == null) continue;
                    VariantType gv = vp.VolatileData.FirstItem(true);
                    ed.Variables[GH_Convert.ToVariableName(vp.NickName)] = gv == null ? new GH_Variant() : gv.Value;
                }
            }

            ed.Expression = StoredExpression;

            GH_EtoUtil.CenterFormOnCursor(ed, true);
            if (ed.ShowModal(Instances.EtoDocumentEditor))
            {
                // Recorded before the change, so undo restores the previous expression.
                RecordPersistentDataEvent("Change Expression");
                SetExpression(ed.Expression);
            }

            ExpireSolution(true);
        }

        /// <summary>
        /// Solves once with the candidate text, then puts the stored expression back.
        /// </summary>
        private void EditorPreview(string newExpression)
        {
            TriggerAutoSave();

            string exp = StoredExpression;
            SetExpression(newExpression);
            ExpireSolution(true);
            SetExpression(exp);
        }

        private void SetExpression(string expression)
        {
            PersistentData.Clear();
            PersistentData.Append(new GH_String(expression ?? string.Empty));
            OnObjectChanged(GH_ObjectEventType.PersistentData);
        }
    }
}
