/*
 * Evaluates a user-written expression over a variable number of input parameters and outputs the
 * result, and defines a goo wrapper for the variant values that the expression parser consumes.
 * Before each solution, BeforeSolveInstance turns every input nickname into a variable name,
 * rewrites the expression for the evaluator and caches a fresh parser. SolveInstance then binds
 * each input value to its variable by index and evaluates once per iteration. The expression text
 * can be changed through a modal editor with live preview or through an init code of the form
 * f(a,b)=a+b. It is persisted through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper;

namespace MathComponents.ExpressionComponents
{
    public class Component_Expression :
        GH_Component,

        IGH_VariableParameterComponent,
        IGH_InitCodeAware
    {
        /// <summary>
        /// Built fresh for each solution with the expression's symbols cached, then reused by every
        /// SolveInstance call of that solution; it stays null whenever m_valid is false.
        /// </summary>
        private GH_ExpressionParser m_parser;
        /// <summary>
        /// Set false by BeforeSolveInstance when any input name is invalid or the rewritten
        /// expression is null or empty, which makes SolveInstance produce nothing.
        /// </summary>
        private bool m_valid = true;
        /// <summary>
        /// Holds one variable name per input parameter, in the same order, so SolveInstance can
        /// pair Params.Input[i] with m_variables[i].
        /// </summary>
        private List<string> m_variables = new List<string>();

        #region constructors

        public Component_Expression()
            : base("Expression", "Expression", "Evaluate an expression", "Maths", "Script")
        {
            // Renaming an input changes a variable name, so the solution must be recomputed once
            // the new nickname is accepted.
            Params.ParameterNickNameChanged += ParamNameChanged;
        }

        #endregion

        #region interface implementations

        /// <summary>
        /// Parses init code such as "f(a,b)=a+b": the parameter list becomes the inputs and the
        /// text after '=' becomes the expression; code not starting with "f(" is ignored.
        /// </summary>
        public void SetInitCode(string code)
        {
            if (string.IsNullOrWhiteSpace(code)) return;
            if (!code.StartsWith("f(")) return;

            // Trace for "f(a,b)=a+b": start=1, end=5, expr=6, variables="a,b", Expression="a+b".
            // With no ')' IndexOf gives -1, so end falls back to the code length.
            int start = code.IndexOf('(');
            int end = code.IndexOf(')', start);
            if (end < start) end = code.Length;
            int expr = code.IndexOf('=', end);
            string variables = code.Substring(start + 1, end - start - 1);

            // Without an '=' after the closing parenthesis the expression is left empty, which
            // BeforeSolveInstance treats as invalid.
            Expression = string.Empty;
            if (expr > end)
                Expression = code.Substring(expr + 1).Trim();

            // All existing inputs are removed first so the new list fully replaces the old one.
            while (Params.Input.Count > 0)
                Params.UnregisterInputParameter(Params.Input[0]);

            foreach (string vr in variables.Split(new char[] { ',' }))
            {
                // Blank entries are skipped, so "f()" or "f(a,,b)" yields zero inputs or just a
                // and b.
                if (string.IsNullOrWhiteSpace(vr)) continue;

                IGH_Param vp = CreateParameter(GH_ParameterSide.Input, Params.Input.Count);
                vp.NickName = vr.Trim();
                Params.RegisterInputParam(vp);
            }

            VariableParameterMaintenance();
        }

        public override void CreateAttributes()
        {
            m_attributes = new Component_Expression_Attributes(this);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Expression_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{9DF5E896-552D-4c8c-B9CA-4FC147FFA022}"); }
        }

        protected override void BeforeSolveInstance()
        {
            m_variables = new List<string>();
            m_parser = null;
            m_valid = true;

            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                IGH_Param p = Params.Input[i];
                // Nicknames are converted to variable names here and again in the editor, so both
                // see the same names.
                string vn = GH_Convert.ToVariableName(p.NickName);

                if (!GH_ExpressionParser.IsValidVariableName(vn))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Parameter \"{0}\" has an invalid name. Only use alphanumeric characters and don't start with a number.", vn));
                    m_valid = false;
                }

                // The name is added even when invalid, which keeps list indices aligned with input
                // indices.
                m_variables.Add(vn);
            }

            // A null or empty rewrite marks the component invalid, so no parser is created.
            string expr = GH_ExpressionSyntaxWriter.RewriteForEvaluator(Expression);
            if (expr == null) m_valid = false;
            if (expr != null && expr.Length == 0) m_valid = false;
            if (!m_valid) return;

            m_parser = OnPingDocument().CreateExpressionParser();
            m_parser.CacheSymbols(expr);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!m_valid) return;

            try
            {
                for (int i = 0; i <= Params.Input.Count - 1; i++)
                {
                    // Missing input data is replaced by an empty variant, so every variable is
                    // still defined before evaluation.
                    var gv = default(GH_Variant);
                    DA.GetData<GH_Variant>(i, ref gv);
                    if (gv == null) gv = new GH_Variant();

                    m_parser.AddVariableEx(m_variables[i], gv);
                }

                GH_Variant res = m_parser.Evaluate();
                // A null-typed result outputs null with a warning listing the variable names,
                // instead of failing.
                if (res.Type == GH_VariantType.@null)
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Expression failed to return a value for: {0}", string.Join(", ", m_variables)));
                }
                else
                {
                    DA.SetData(0, res.ToGoo());
                }
            }
            catch (Exception ex)
            {
                // With no inputs, an evaluation error makes the component output the expression
                // text itself as a string.
                if (Params.Input.Count == 0)
                {
                    DA.SetData(0, new GH_String(Expression));
                }
                else
                {
                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error for ({0}): {1}", string.Join(", ", m_variables), ex.Message));
                }
            }
        }

        /// <summary>
        /// The default expression matches the default x and y inputs created in
        /// RegisterInputParams.
        /// </summary>
        private string m_expression = @"Format(""{0}, {1}"", x, y)";
        public string Expression
        {
            get { return m_expression; }
            set
            {
                // Null is stored as an empty string, so Expression is never null.
                if (value == null)
                    value = string.Empty;
                m_expression = value;
            }
        }

        public void ShowExpressionEditor()
        {
            TriggerAutoSave();

            // Build dialog.
            GH_ExpressionEditor ed = new GH_ExpressionEditor();
            // The editor previews candidate text through EditorPreview before the user confirms.
            ed.PreviewDelegate = new GH_ExpressionEditor.GH_PreviewExpression(EditorPreview);

            // Each variable in the editor gets the first volatile item of its input, or an empty
            // variant when there is none, so preview results reflect current data.
            foreach (VariantParameter vp in Params.Input)
            {
                VariantType gv = ((GH_Structure<VariantType>)(object)vp.VolatileData).FirstItem(true);
                if (gv == null)
                    ed.Variables.Add(GH_Convert.ToVariableName(vp.NickName), new GH_Variant());
                else
                    ed.Variables.Add(GH_Convert.ToVariableName(vp.NickName), gv.Value);
            }

            ed.Expression = Expression;

            GH_EtoUtil.CenterFormOnCursor(ed, true);
            // An undo record is made and the expression replaced only when the dialog is
            // confirmed.
            if (ed.ShowModal(Instances.EtoDocumentEditor))
            {
                RecordUndoEvent("Change Expression");

                Expression = ed.Expression;
                if (Expression == null) Expression = string.Empty;
            }

            // The solution is expired even on cancel, so the component recomputes with the stored
            // expression after any preview.
            ExpireSolution(true);
        }

        /// <summary>
        /// Temporarily swaps in the candidate expression, expires the solution and then restores
        /// the stored text, so the field only changes permanently when the editor is confirmed.
        /// </summary>
        protected void EditorPreview(string newExpression)
        {
            TriggerAutoSave();

            string exp = Expression;
            Expression = newExpression;

            if (Expression.Length == 0) Expression = null;
            ExpireSolution(true);
            Expression = exp;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString("Expression", Expression);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            Expression = reader.GetString("Expression");
            return base.Read(reader);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Two default inputs are created, matching the x and y used by the default expression.
            VariantParameter vp0 = new VariantParameter();
            VariantParameter vp1 = new VariantParameter();

            pManager.AddParameter(vp0, "Variable X", "x", "Expression variable", GH_ParamAccess.item);
            pManager.AddParameter(vp1, "Variable Y", "y", "Expression variable", GH_ParamAccess.item);

            // Applies the shared optional, item-access naming rules to the fresh defaults.
            VariableParameterMaintenance();
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Result of expression", GH_ParamAccess.item);
        }

        #endregion

        #region variable parameter maintenance

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Only inputs may be added or removed; the single Result output is fixed.
            if (side == GH_ParameterSide.Output)
                return false;
            else
                return true;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
                return false;
            else
                return true;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Picks the first nickname from this sequence that no existing input uses, starting
            // with x, y, z.
            string nick = GH_ComponentParamServer.InventUniqueNickname("xyzuvwabcdefghijklmnopqrst", Params.Input);

            VariantParameter vp = new VariantParameter();
            vp.NickName = nick;

            return vp;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        public void VariableParameterMaintenance()
        {
            // Every input is made optional and item-access, and its display name follows its
            // nickname, e.g. nickname "a" gives "Variable a".
            foreach (var item in Params.Input)
            {
                item.Optional = true;
                item.Access = GH_ParamAccess.item;
                item.Name = string.Format("Variable {0}", GH_Convert.ToVariableName(item.NickName));
                item.Description = "Expression variable";
            }
        }

        private void ParamNameChanged(object sender, GH_ParamServerEventArgs e)
        {
            if (e.ParameterSide == GH_ParameterSide.Output) return;

            // An input parameter's name was changed.
            if (e.OriginalArguments.Type == GH_ObjectEventType.NickNameAccepted)
                ExpireSolution(true);
        }

        #endregion
    }

    /// <summary>
    /// Wraps a GH_Variant as Grasshopper goo; a null Value makes it invalid and prints as "Null".
    /// </summary>
    public class VariantType :
        GH_Goo<GH_Variant>
    {
        #region constructor

        public VariantType()
            : base()
        {
        }

        public VariantType(GH_Variant var)
        {
            // The variant is duplicated, so the goo does not share the caller's instance.
            if (var == null)
                Value = null;
            else
                Value = var.Duplicate();
        }

        public VariantType(VariantType var)
            : this(var.Value)
        {
        }

        #endregion

        #region methods

        public override IGH_Goo Duplicate()
        {
            return DuplicateVariant();
        }

        public VariantType DuplicateVariant()
        {
            return new VariantType(this);
        }

        public override bool IsValid
        {
            get { return Value != null; }
        }

        public override string ToString()
        {
            if (Value == null) return "Null";
            return string.Format("{0}: {1}", Value.Type, Value.ToString());
        }

        public override string TypeDescription
        {
            get { return ("Variant type used in Grasshopper expressions"); }
        }

        public override string TypeName
        {
            get { return "Variant"; }
        }

        #endregion

        #region cast methods

        public override bool CastFrom(object source)
        {
            // Accepts any source GH_Convert can turn into a variant and rejects the rest.
            GH_Variant gv = GH_Convert.ToVariant(source);
            if (gv == null) return false;

            Value = gv;
            return true;
        }

        public override bool CastTo<T>(out T target)
        {
            // Hands out the stored variant itself, without a copy, when T can hold a GH_Variant.
            if (typeof(T).IsAssignableFrom(typeof(GH_Variant)))
            {

                target = (T)((object)Value);
                return true;
            }

            target = default(T);
            return false;
        }

        #endregion
    }
}
