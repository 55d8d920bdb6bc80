/*
 * Evaluates a text expression against a user-editable set of variable inputs and outputs the
 * result. Input 0 holds the expression, and each later input is an optional variant whose nickname
 * is the variable name. The IGH_VariableParameterComponent members keep input 0 and the single
 * output fixed while variables are added or removed, and renaming a variable expires the solution.
 * SolveInstance checks names once per solve, then rewrites and tokenizes the expression, reusing
 * parsed symbol queues from a cache keyed by the rewritten text, and finally binds the variables
 * and evaluates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using MathComponents.Properties;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Attributes;

namespace MathComponents.ExpressionComponents
{
    /// <summary> Custom attribute class, used to open the expression editor on the component. </summary>
    public class Component_Evaluate_Attributes : GH_ComponentAttributes
    {
        public Component_Evaluate_Attributes(Component_Evaluate owner)
          : base(owner)
        { }

        public override void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            base.SetupTooltip(canvasPoint, e);

            // The hint only appears over the component body and only while the expression input
            // has no incoming wires, which is the same condition the double-click handler uses.
            if (m_innerBounds.Contains(canvasPoint))
            {
                if (Owner.Params.Input[0].SourceCount == 0)
                {
                    e.Description = "Double click to edit the expression";
                }
            }
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (m_innerBounds.Contains(e.CanvasLocation))
            {
                if (Owner.Params.Input[0].SourceCount == 0)
                {
                    // If input 0 is not an ExpressionParameter, the double click falls through to
                    // the base handling.
                    ExpressionParameter p = Owner.Params.Input[0] as ExpressionParameter;
                    if (p != null)
                    {
                        p.DisplayExpressionEditor();
                        return GH_ObjectResponse.Handled;
                    }
                }
            }

            return base.RespondToMouseDoubleClick(sender, e);
        }
    }

    public class Component_Evaluate : GH_Component, IGH_VariableParameterComponent
    {
        public Component_Evaluate()
          : base("Evaluate", "Eval", "Evaluate an expression with a flexible number of variables.", "Maths", "Script")
        {
            // Subscribing in the constructor routes every nickname edit on this component's
            // parameters to ParamNameChanged.
            Params.ParameterNickNameChanged += ParamNameChanged;
        }

        public override void CreateAttributes()
        {
            m_attributes = new Component_Evaluate_Attributes(this);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.EvaluateExpression_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{CC2B626F-6EFF-4d08-9829-2877560693F4}"); }
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ExpressionParameter P_exp = new ExpressionParameter();
            VariantParameter P_var = new VariantParameter();

            VariantParameter P_var2 = new VariantParameter();

            pManager.AddParameter(P_exp, "Expression", "F", "Expression to evaluate", GH_ParamAccess.item);
            // The two default variables start with empty names. VariableParameterMaintenance below
            // sets their Name to "Variable x" and "Variable y" from their nicknames.
            pManager.AddParameter(P_var, string.Empty, "x", string.Empty, GH_ParamAccess.item);
            pManager.AddParameter(P_var2, string.Empty, "y", string.Empty, GH_ParamAccess.item);

            VariableParameterMaintenance();
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "r", "Expression result", GH_ParamAccess.item);
        }

        #region IGH_VariableParameterComponent
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Outputs are fixed and index 0 is reserved for the expression, so inserting, and
            // likewise removing in the next method, is only allowed on the input side at index 1
            // or later.
            if (side == GH_ParameterSide.Output) return false;

            if (index == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;

            if (index == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            VariantParameter P_var = new VariantParameter();
            // Picks a nickname from the given candidate characters that no current input already
            // uses.
            P_var.NickName = GH_ComponentParamServer.InventUniqueNickname("xyzuvwabcdefghklmnopqrst", Params.Input);

            return P_var;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        public void VariableParameterMaintenance()
        {
            for (int i = 1; i <= Params.Input.Count - 1; i++)  // 'Expression' is parameter 0, operands start at 1
            {
                IGH_Param p = Params.Input[i];

                // Variables are optional so that an unwired variable does not stop the solve;
                // SolveInstance binds it as an empty variant instead.
                p.Optional = true;
                p.Access = GH_ParamAccess.item;

                p.Name = string.Format("Variable {0}", p.NickName);
                p.Description = "Expression variable";
            }
        }

        private void ParamNameChanged(object sender, GH_ParamServerEventArgs e)
        {
            if (e.ParameterSide == GH_ParameterSide.Output) return;


            if (e.ParameterIndex == 0)
                return; //Variable names are irrelevant for the expression parameter
            else if (e.OriginalArguments.Type == GH_ObjectEventType.NickNameAccepted)
            {
                // Recomputing makes the evaluation pick up the new variable name.
                ExpireSolution(true);
            }
        }
        #endregion

        /// <summary>
        /// Holds the outcome of the name check made on iteration 0, and is reused by every later
        /// iteration of the same solve.
        /// </summary>
        bool m_valid = true;
        /// <summary>
        /// Maps a rewritten expression string to its parsed symbol queue, so each distinct
        /// expression is tokenized only once.
        /// </summary>
        SortedDictionary<string, Queue<GH_ParserSymbol>> m_cache = new SortedDictionary<string, Queue<GH_ParserSymbol>>();

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Names are checked only on the first iteration, because nicknames cannot change
            // between iterations of one solve.
            if (DA.Iteration == 0)
            {
                m_valid = true;
                for (int i = 1; i <= Params.Input.Count - 1; i++)  // 'Expression' is parameter 0, operands start at 1
                {
                    IGH_Param p = Params.Input[i];
                    // The same ToVariableName conversion is applied when binding below, so the
                    // name that is checked is the name that is bound.
                    string name = GH_Convert.ToVariableName(p.NickName);

                    if (!GH_ExpressionParser.IsValidVariableName(name))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Parameter \"{0}\" has an invalid name. Only use alphanumeric characters and don't start with a number.", name));
                        m_valid = false;
                    }
                }
            }

            if (!m_valid)
                return;


            string static_expression = null;
            if (!DA.GetData(0, ref static_expression))
                return;

            // A null or empty expression leaves the output unset and adds no message.
            if (static_expression == null)
                return;
            if (static_expression.Length == 0)
                return;

            // Enable syntactic sugar
            static_expression = GH_ExpressionSyntaxWriter.RewriteAll(static_expression);
            // The rewrite can produce an empty string, so the length is checked again.
            if (static_expression.Length == 0)
                return;

            GH_ExpressionParser evaluator = OnPingDocument().CreateExpressionParser();

            Queue<GH_ParserSymbol> queue = null;
            // The lookup uses the rewritten text, so two inputs that rewrite to the same string
            // share one queue.
            if (m_cache.ContainsKey(static_expression))
                queue = m_cache[static_expression];
            else
            {
                // If the expression cannot be tokenized, the method returns silently and nothing
                // is cached, so the parse is tried again on the next solve.
                if (!evaluator.CacheSymbols(static_expression))
                    return;
                queue = evaluator.CachedSymbols();
                m_cache.Add(static_expression, queue);
            }
            if (queue == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Parser symbol queue could not be constructed");
                return;
            }

            try
            {
                // Every variable is bound on every iteration. A missing value becomes an empty
                // GH_Variant, so the expression still sees the name.
                for (int i = 1; i <= Params.Input.Count - 1; i++)
                {
                    string name = Params.Input[i].NickName;
                    name = GH_Convert.ToVariableName(name);

                    GH_Variant P_var = null;
                    DA.GetData(i, ref P_var);
                    if (P_var == null)
                    { P_var = new GH_Variant(); }

                    evaluator.AddVariableEx(name, P_var);
                }


                GH_Variant result = evaluator.Evaluate(queue);

                // A null result sets the output to null explicitly and adds a warning listing all
                // variable names.
                if (result.Type == GH_VariantType.@null)
                {
                    List<string> names = new List<string>();

                    for (int i = 1; i <= Params.Input.Count - 1; i++)
                    {
                        names.Add(GH_Convert.ToVariableName(Params.Input[i].NickName));
                    }

                    DA.SetData(0, null);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Expression failed to return a value for: {0}", string.Join(", ", names.ToArray())));
                }
                else
                {
                    DA.SetData(0, result.ToGoo());
                }
            }
            catch (Exception ex)
            {
                // Any exception from binding or evaluation becomes an error that lists the
                // variable names and the exception message, and the output is set to null.
                List<string> names = new List<string>();

                for (int i = 1; i <= Params.Input.Count - 1; i++)
                {
                    names.Add(GH_Convert.ToVariableName(Params.Input[i].NickName));
                }

                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error for ({0}): {1}", string.Join(", ", names.ToArray()), ex.Message));
            };
        }

    }
}
