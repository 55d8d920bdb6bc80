/*
 * Evaluates one stored expression against a variable number of inputs, each bound to the
 * expression variable named by that input's nickname. The expression text lives in m_expression,
 * and m_queue caches its parsed symbols across solves. Any change to the expression, whether from
 * the editor dialog, a preview or a file read, clears the cache, and the next SolveInstance
 * re-parses it. The variable-parameter callbacks keep each input's name and description in step
 * with its nickname, and Write/Read store the expression so it survives a save and reload.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

namespace MathComponents.ExpressionComponentsObsolete
{
    [Obsolete]
    public class Component_Expression_N_OBSOLETE : GH_Component, IGH_VarParamComponent
    {
        /// <summary>
        /// The committed expression text. Null and empty both mean "no expression", and
        /// SolveInstance then produces no output.
        /// </summary>
        protected string m_expression = null;
        /// <summary>
        /// Parsed symbols of m_expression, built lazily in SolveInstance and reused by every later
        /// iteration. It must be reset to null whenever m_expression changes, or stale symbols are
        /// evaluated.
        /// </summary>
        protected Queue<GH_ParserSymbol> m_queue = null;

        public Component_Expression_N_OBSOLETE()
            : base("Variable Expression", "Exp", "Expression component with a variable amount of input parameters.", "Maths", "Script")
        {
        }

        /// <summary>
        /// The component starts with two inputs, a and b. Further inputs are added through the
        /// IGH_VarParamComponent members below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
           
            // Input variables are predefined
            ExpressionComponents.VariantParameter pa = new ExpressionComponents.VariantParameter();
            ExpressionComponents.VariantParameter pb = new ExpressionComponents.VariantParameter();

            pManager.AddParameter(pa, "Variable a", "a", "Input expression variable", GH_ParamAccess.item);
            pManager.AddParameter(pb, "Variable b", "b", "Input expression variable", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "r", "Expression result", GH_ParamAccess.item);
        }

        public override void CreateAttributes()
        {
            // Custom attributes replace the default ones, so the canvas interaction for this
            // component comes from ExpressionComponentAttributes_OBSOLETE.
            m_attributes = new ExpressionComponentAttributes_OBSOLETE(this);
        }


        // IGH_VarParamComponent implementation
        public bool IsInputVariable
        {
             get { return true; }
        }

        public bool IsOutputVariable
        {
            get { return false; }
        }

        /// <summary>
        /// Inputs can be added or removed; outputs stay fixed at the single Result parameter.
        /// </summary>
        public bool IsVariableParam(GH_VarParamEventArgs e)
        {
            if (e.Side == GH_VarParamSide.Input) 
                return true;
            else 
                return false;
        }



        /// <summary>
        /// Name and Description are derived from the nickname, so a nickname "x" gives "Variable x"
        /// and "Expression input variable x".
        /// </summary>
        private void FixParameterFields(IGH_Param param)
        {
            param.Name = string.Format("Variable {0}", param.NickName);
            param.Description = string.Format("Expression input variable {0}", param.NickName);
        }

        /// <summary>
        /// New inputs are VariantParameters like the initial two. Null is returned for the output
        /// side, which IsVariableParam never allows anyway.
        /// </summary>
        public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
        {
            if (e.Side == GH_VarParamSide.Input)
            {
                ExpressionComponents.VariantParameter pa = new ExpressionComponents.VariantParameter();
                FixParameterFields(pa);
                return pa;
            }
            else
                return null;
        }

        public void ManagerConstructed(GH_VarParamSide side, GH_VariableParameterManager manager)
        {
            // New inputs receive nicknames generated from this pattern.
            manager.NameConstructor = new GH_StringPattern("abcdxyz");
        }

        /// <summary>
        /// After any input change, every input is renamed from its current nickname, which also
        /// covers nicknames edited by the user.
        /// </summary>
        public void ParametersModified(GH_VarParamSide side)
        {
            if (side == GH_VarParamSide.Input)
            {
                foreach (IGH_Param param in Params.Input)
                {
                    FixParameterFields(param);
                }
            }
        }

        /// <summary>
        /// Every input is cast to VariantParameter, so this relies on all inputs having been
        /// created by RegisterInputParams or ConstructVariable.
        /// </summary>
        public List<ExpressionComponents.VariantParameter> VariantInputParameters()
        {
            List<ExpressionComponents.VariantParameter> result = new List<ExpressionComponents.VariantParameter>();

            foreach (IGH_Param param in Params.Input)
            {
                result.Add((ExpressionComponents.VariantParameter)param);
            }
            return result;
        }


        /// <summary>
        /// Setting a different value clears m_queue, so the new text is parsed on the next solve.
        /// </summary>
        public string Expression
        {
            get {
                return m_expression;
            }
            set 
            {
                // A null assigned over a null or empty expression normalises to null and returns
                // early, leaving the cache untouched. For example, "" followed by null gives null.
                if (value == null && string.IsNullOrEmpty(m_expression)) 
                { 
                    m_expression = null; 
                    return; 
                }

                // An identical string is a no-op, so the cached symbols stay valid.
                if (m_expression == value) return;
                
                m_expression = value;
                m_queue = null;
            }
        }

        /// <summary>
        /// Seeds the editor with each input's current value, so previews evaluate against real
        /// data. The expression is committed only if the dialog is confirmed.
        /// </summary>
        public void DisplayExpressionEditor()
        {
            GH_ExpressionEditor diag = new GH_ExpressionEditor();
            diag.PreviewDelegate = ExpressionEditorPreviewButtonClicked;

            List<ExpressionComponents.VariantParameter> variants = VariantInputParameters();
            if (variants != null)
            {
                foreach (ExpressionComponents.VariantParameter param in variants)
                {
                    // Only the first item of each input is offered. An input with no data gets an
                    // empty variant so its variable still exists in the editor.
                    ExpressionComponents.VariantType item = param.VolatileData.FirstItem(true);
                    if (item == null)
                        diag.Variables.Add(param.NickName, new GH_Variant());
                    else
                        diag.Variables.Add(param.NickName, item.Value);
                }
            }

            diag.Expression = m_expression;

            GH_EtoUtil.CenterFormOnCursor(diag, true);
            // On cancel, the Expression setter is skipped and the previous expression stays in
            // place.
            if (diag.ShowModal(Grasshopper.Instances.EtoDocumentEditor))
            {
                Expression = diag.Expression;
            }

            // The solution is expired whether or not the dialog was confirmed, so any preview
            // state is replaced by a solve with the committed expression.
            ExpireSolution(true);
        }

        /// <summary>
        /// Swaps in the preview text and clears the cache only for the duration of the
        /// ExpireSolution call, then restores the saved expression and clears the cache again. This
        /// stops the preview's parsed symbols from outliving the preview. An empty preview string
        /// becomes null, meaning no output.
        /// </summary>
        protected void ExpressionEditorPreviewButtonClicked(string sExpression)
        {
            string sSaveExpression = m_expression;
            m_expression = sExpression;
            if (m_expression.Length == 0) m_expression = null;
            m_queue = null;
            ExpireSolution(true);
            m_expression = sSaveExpression;
            m_queue = null;
        }

        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            System.Windows.Forms.ToolStripMenuItem itm = GH_DocumentObject.Menu_AppendItem(menu, "Edit Expression…", Menu_EditClicked);
            itm.Font = GH_FontServer.NewFont(itm.Font, System.Drawing.FontStyle.Bold);
        }
        private void Menu_EditClicked(object sender, EventArgs e)
        {
            DisplayExpressionEditor();
        }



        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No expression means no output is set for this iteration.
            if (string.IsNullOrEmpty(m_expression)) return;

            // Nicknames are checked only on the first iteration, so each invalid name is reported
            // once per solution rather than once per data item.
            if (DA.Iteration == 0)
            {
                foreach (IGH_Param param in Params.Input)
                {
                    if (!GH_ExpressionParser.IsValidVariableName(param.NickName))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Parameter name {0} is not a valid expression syntax variable name", param.NickName));
                }
            }

            List<GH_Variant> vars = new List<GH_Variant>();

            for (int i = 0; i <= Params.Input.Count - 1; i++)
            {
                GH_Variant v = null;
                DA.GetData<GH_Variant>(i, ref v);
                // Missing data becomes an empty variant, so vars keeps one entry per input and
                // vars[i] always lines up with Params.Input[i].
                if (v == null) v = new GH_Variant();

                vars.Add(v);
            }

            // A new parser is created for each iteration, but the parsed symbols in m_queue are
            // shared, so parsing happens once after each invalidation.
            GH_ExpressionParser expPar = new GH_ExpressionParser();

            if (m_queue == null)
            {
                // The expression is rewritten into standard syntax before its symbols are cached.
                // The cache therefore holds the rewritten form, not the raw text.
                string StandardExpression = GH_ExpressionSyntaxWriter.RewriteAll(m_expression);
                expPar.CacheSymbols(StandardExpression);
                m_queue = expPar.CachedSymbols();
            }


            try
            {
                // Variables are bound by nickname in input order, which relies on the index
                // alignment of vars set up above.
                for (int v = 0; v <= Params.Input.Count - 1; v++)
                {
                    expPar.AddVariableEx(Params.Input[v].NickName, vars[v]);
                }

                GH_Variant result = expPar.Evaluate(m_queue);

                // A null-typed result sets a null output and a warning that lists the inputs. For
                // example, inputs 1 and 2 build " 1, 2," and trimming the trailing comma leaves "
                // 1, 2".
                if (result.Type == GH_VariantType.@null)
                {
                    string input = string.Empty;
                    foreach(GH_Variant v in vars) {
                        input += string.Format(" {0},",v.ToString());
                    }
                    input = input.TrimEnd(",".ToCharArray());

                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Equation failed to return a value for: {0}", input));
                }
                else
                {
                    // Any other result type is converted to goo for the generic output.
                    DA.SetData(0, result.ToGoo());
                }
            }
            catch (Exception e)
            {
                // The error message lists the inputs the same way as the null-result warning,
                // followed by the exception text.
                string input = string.Empty;
                foreach (GH_Variant v in vars)
                {
                    input += string.Format(" {0},", v.ToString());
                }
                input = input.TrimEnd(",".ToCharArray());

                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error for ({0}): {1}", input, e.Message));
            }
          

        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{EF4EAD41-6762-4adf-8A20-12B973BDF008}"); }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps this obsolete component off the toolbar panels.
                return Grasshopper.Kernel.GH_Exposure.hidden;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            string expression = m_expression;
            // A null expression is stored as an empty string. Read returns it as "", which
            // SolveInstance treats the same as null.
            if (expression == null) expression = string.Empty;

            writer.SetString("Expression", expression);

            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            m_expression = null;
            // The cache is cleared too, so the expression read is parsed again on the next solve.
            m_queue = null;

            // Files without the entry leave the expression null, so the component produces no
            // output until one is set.
            if(reader.ItemExists("Expression"))
                m_expression = reader.GetString("Expression");

            return base.Read(reader);
        }
    }



}
