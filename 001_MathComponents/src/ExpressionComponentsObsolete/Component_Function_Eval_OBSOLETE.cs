/*
 * Holds six obsolete expression components, each of which parses and evaluates an expression with
 * a fresh GH_ExpressionParser on every SolveInstance call. Eval takes only the expression; the
 * mass evaluator adds six generic inputs bound to the fixed variable names a, b, c, x, y and z.
 * The F(x), F(x,y), F(x,y,z) and F(a,b,c,d) components bind numeric inputs and accept only numeric
 * results. In every case, missing data or an empty expression returns without output, and parser
 * exceptions are turned into error messages. All six are hidden from the toolbar.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.ExpressionComponentsObsolete
{
    /// <summary>
    /// Evaluates a constant expression with no variables bound and passes the result on as generic
    /// data.
    /// </summary>
    [Obsolete]
    public class Component_Function_Eval_OBSOLETE : GH_Component
    {
        public Component_Function_Eval_OBSOLETE()
            : base("Eval [OBSOLETE]", "Eval", "Evaluate an expression", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The default expression lets the component produce a value without any connected
            // input.
            pManager.AddTextParameter("Expression", "E", "The expression to evaluate", GH_ParamAccess.item, "Sin(0.5*pi) * e");
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Value", "V", "Expression value", GH_ParamAccess.item);
        }


        /// <summary>
        /// Failure points each stop without setting the output. Missing data or empty text returns
        /// silently, while null, null-typed or unknown-typed results and thrown exceptions add an
        /// error message.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            if (!DA.GetData(0, ref expression)) return;

            // An empty string is treated like missing data, so an empty expression produces no
            // output and no message.
            if (expression == null) return;
            if (expression.Length == 0) return;

            // No variables are registered, so any variable name in the expression has nothing to
            // resolve to in this parser.
            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            try
            {
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);
                // A null result is reported separately from a result whose Type is null, which the
                // switch below handles.
                if (result == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression could not be evaluated");
                    return;
                }

                // Only the @null and unknown types are rejected. Every other variant type, numeric
                // or not, reaches the output.
                switch (result.Type)
                {
                    case Grasshopper.Kernel.Expressions.GH_VariantType.@null:
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression returned a NULL value");
                            break;
                        }
                    case Grasshopper.Kernel.Expressions.GH_VariantType.unknown:
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression returned an UNKNOWN value");
                            break;
                        }

                    default:
                        {
                            // ToGoo converts the variant into goo, so text, numbers and other
                            // types can all flow through the generic output.
                            DA.SetData(0, result.ToGoo());
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Exceptions from parsing or evaluation are reported with their message and leave
                // the output unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error: {0}", e.Message));
            }

            return;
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

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden keeps this component off the toolbar panels.
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{579C9F8C-6FB6-419b-8086-523A2DC99E8A}"); }
        }
    }


    /// <summary>
    /// Evaluates an expression against six generic inputs, bound to the fixed variable names a, b,
    /// c, x, y and z, and passes any non-null result on as generic data.
    /// </summary>
    [Obsolete]
    public class Component_Function_MassEval_OBSOLETE : GH_Component
    {
        public Component_Function_MassEval_OBSOLETE()
            : base("Evaluate Expression [OBSOLETE]", "Eval", "Evaluate an expression", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Unlike Eval, the expression has no default, so nothing is computed until text is
            // supplied.
            pManager.AddTextParameter("Expression", "E", "The expression to evaluate", GH_ParamAccess.item);
            // The six inputs are generic, so any data type can arrive. Only the types handled in
            // ObjectToVariant keep their value.
            pManager.AddGenericParameter("Variable a", "a", "The first variable", GH_ParamAccess.item);
            pManager.AddGenericParameter("Variable b", "b", "The second variable", GH_ParamAccess.item);
            pManager.AddGenericParameter("Variable c", "c", "The third variable", GH_ParamAccess.item);
            pManager.AddGenericParameter("Variable x", "x", "The fourth variable", GH_ParamAccess.item);
            pManager.AddGenericParameter("Variable y", "y", "The fifth variable", GH_ParamAccess.item);
            pManager.AddGenericParameter("Variable z", "z", "The sixth variable", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Value", "V", "Expression result", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            // The order of this array must match the input order. Character i names the variable
            // fed by input i + 1, so 'a' comes from input 1 and 'z' from input 6.
            char[] variables = "abcxyz".ToCharArray();

            if (!DA.GetData(0, ref expression)) return;
            if (expression == null) return;
            if (expression.Length == 0) return;

            System.Collections.Generic.List<Grasshopper.Kernel.Expressions.GH_Variant> vars = new List<Grasshopper.Kernel.Expressions.GH_Variant>();
            // GetUpperBound(0) is 5 for the six-character array, so the loop runs i = 0 to 5 and
            // reads inputs 1 to 6.
            for (int i = 0; i <= variables.GetUpperBound(0); i++)
            {
                object input = null;
                // The success flag is ignored. An input without data leaves input null, which
                // ObjectToVariant turns into an empty variant, so every variable is still defined.
                DA.GetData(i + 1, ref input);
                vars.Add(ObjectToVariant(input));
            }

            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            // Variables are bound by the fixed letters, not by input nicknames, so renaming an
            // input does not change which variable it feeds.
            for (int i = 0; i <= variables.GetUpperBound(0); i++)
            {
                expPar.AddVariableEx(variables[i].ToString(), vars[i]);
            }

            try
            {
                // Evaluation runs inside the try, so parser errors become runtime messages; the
                // variable binding above runs before the try.
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);
                if (result == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression could not be evaluated");
                    return;
                }

                // The same acceptance rules as Eval apply: @null and unknown are errors, and any
                // other type is output as goo.
                switch (result.Type)
                {
                    case Grasshopper.Kernel.Expressions.GH_VariantType.@null:
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression returned a NULL value");
                            break;
                        }
                    case Grasshopper.Kernel.Expressions.GH_VariantType.unknown:
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Expression returned an UNKNOWN value");
                            break;
                        }

                    default:
                        {
                            DA.SetData(0, result.ToGoo());
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Expression generated an error: {0}", e.Message));
            }

            return;
        }

        /// <summary>
        /// Maps a raw input object to a parser variant. Null and unrecognised types both become an
        /// empty variant instead of failing.
        /// </summary>
        protected Grasshopper.Kernel.Expressions.GH_Variant ObjectToVariant(object @in)
        {
            if (@in == null) { return new Grasshopper.Kernel.Expressions.GH_Variant(); }

            // Only the exact runtime types string, double, int and bool are recognised. For
            // example, a boxed double 2.5 becomes a numeric variant holding 2.5.
            if (@in is string) { return new Grasshopper.Kernel.Expressions.GH_Variant((string)@in); }
            if (@in is double) { return new Grasshopper.Kernel.Expressions.GH_Variant((double)@in); }
            if (@in is int) { return new Grasshopper.Kernel.Expressions.GH_Variant((int)@in); }
            if (@in is bool) { return new Grasshopper.Kernel.Expressions.GH_Variant((bool)@in); }


            // Every other type falls through to an empty variant, so its value is not available to
            // the expression.
            return new Grasshopper.Kernel.Expressions.GH_Variant();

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

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{655C5F2F-1E40-42b8-A93A-F05032794449}"); }
        }
    }



    /// <summary>
    /// Evaluates a text function of one number bound to x and outputs a number. Non-numeric results
    /// are reported as errors.
    /// </summary>
    [Obsolete]
    public class Component_Function_X_OBSOLETE : GH_Component
    {
        public Component_Function_X_OBSOLETE()
            : base("F(x) [OBSOLETE]", "F(x)", "A function of a single variable x (OBSOLETE)", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With the default function and x = 0, the parser evaluates Sin(0) + 2.
            pManager.AddTextParameter("Function", "F", "The function script", GH_ParamAccess.item, "Sin(x) + 2");
            pManager.AddNumberParameter("Variable X", "x", "The variable to solve", GH_ParamAccess.item);
        }

         protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result Y", "y", "Equation solution", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            // NaN is only the starting value. If input 1 has no data, GetData fails and the method
            // returns before x is used.
            double x = double.NaN;
            // The expression is read first, so a missing function stops the solve before x is read
            // at all.
            if (!DA.GetData(0, ref expression)) { return; }
            if (!DA.GetData(1, ref x)) { return; }

            if (expression == null) { return; }
            if (expression.Length == 0) { return; }

            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            try
            {
                // AddVariable binds x as a plain number, unlike the variant-based AddVariableEx
                // used by the generic evaluators.
                expPar.AddVariable("x", x);
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);

                // Only numeric results are accepted. Text or other variant types produce an error
                // and no output.
                if (result.IsNumeric)
                {
                    // _Double supplies the number for the numeric output.
                    DA.SetData(0, result._Double);
                }
                else
                {
                    // The failing input is named in the message. For x = 3 it reads "Equation
                    // failed to return a number for: 3".
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Equation failed to return a number for: " + x);
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions during binding or evaluation are reported together with the x value
                // that caused them.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation generated an error for ({0}): {1}", x, e.Message));
            }


            return;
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
            get { return new Guid("{D3E721B4-F5EA-4e40-85FC-B68616939E47}"); }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }
    }



    /// <summary>
    /// Evaluates a text function of two numbers bound to x and y, with the same numeric-only rules
    /// as F(x).
    /// </summary>
    [Obsolete]
    public class Component_Function_XY_OBSOLETE : GH_Component
    {
        public Component_Function_XY_OBSOLETE()
            : base("F(x,y) [OBSOLETE]", "F(x,y)", "A function of two variables x and y", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With x = 0 and y = 0 the default function evaluates Sin(0) + Cos(0).
            pManager.AddTextParameter("Function", "F", "The function script", GH_ParamAccess.item, "Sin(x) + Cos(y)");
            pManager.AddNumberParameter("Variable x", "x", "The first variable", GH_ParamAccess.item);
            pManager.AddNumberParameter("Variable y", "y", "The second variable", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "r", "Expression result", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            double x = double.NaN;
            double y = double.NaN;
            // Each of the three inputs must supply data; the first missing one ends the solve
            // without output or message.
            if (!DA.GetData(0, ref expression)) { return; }
            if (!DA.GetData(1, ref x)) { return; }
            if (!DA.GetData(2, ref y)) { return; }

            if (expression == null) { return; }
            if (expression.Length == 0) { return; }

            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            try
            {
                // Variable names are fixed to x and y regardless of the inputs' nicknames.
                expPar.AddVariable("x", x);
                expPar.AddVariable("y", y);
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);

                if (result.IsNumeric)
                {
                    DA.SetData(0, result._Double);
                }
                else
                {
                    // Both inputs appear in the message. For x = 1 and y = 2 it reads "(1,2)".
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation failed to return a number for: ({0},{1})", x, y));
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported with both variable values and the exception message.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation generated an error for ({0},{1}): {2}", x, y, e.Message));
            }
            return;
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

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{D2B10B82-F612-4763-91CA-0CBDBE276171}"); }
        }
    }


    /// <summary>
    /// Evaluates a text function of three numbers bound to x, y and z, with the same numeric-only
    /// rules as F(x).
    /// </summary>
    [Obsolete]
    public class Component_Function_XYZ_OBSOLETE : GH_Component
    {
        public Component_Function_XYZ_OBSOLETE()
            : base("F(x,y,z) [OBSOLETE]", "F(x,y,z)", "A function of three variables x, y and z", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With x, y and z all 0, the default evaluates Sin(0) + Cos(0) + 0^2.
            pManager.AddTextParameter("Function", "F", "The function script", GH_ParamAccess.item, "Sin(x) + Cos(y) + z^2");
            pManager.AddNumberParameter("Variable x", "x", "The first variable", GH_ParamAccess.item);
            pManager.AddNumberParameter("Variable y", "y", "The second variable", GH_ParamAccess.item);
            pManager.AddNumberParameter("Variable z", "z", "The third variable", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "r", "Expression result", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            if (!DA.GetData(0, ref expression)) { return; }
            if (!DA.GetData(1, ref x)) { return; }
            if (!DA.GetData(2, ref y)) { return; }
            // The expression and all three variables must be present; a missing one returns
            // without output or message.
            if (!DA.GetData(3, ref z)) { return; }

            if (expression == null) { return; }
            if (expression.Length == 0) { return; }

            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            try
            {
                // The three bindings use fixed names, so the expression must refer to x, y and z
                // exactly.
                expPar.AddVariable("x", x);
                expPar.AddVariable("y", y);
                expPar.AddVariable("z", z);
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);

                if (result.IsNumeric)
                {
                    DA.SetData(0, result._Double);
                }
                else
                {
                    // A non-numeric result reports all three inputs. For 1, 2 and 3 the message
                    // ends "(1,2,3)".
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation failed to return a number for: ({0},{1},{2})", x, y, z));
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported with all three values and the exception message.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation generated an error for ({0},{1},{2}): {3}", x, y, z, e.Message));
            }
            return;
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

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{E1C4BCCC-4ECF-4f18-885D-DFD8983E572A}"); }
        }
    }

    /// <summary>
    /// Evaluates a text function of four numbers bound to a, b, c and d, with the same numeric-only
    /// rules as the other function components.
    /// </summary>
    [Obsolete]
    public class Component_Function_ABCD_OBSOLETE : GH_Component
    {
        public Component_Function_ABCD_OBSOLETE()
            : base("F(a,b,c,d) [OBSOLETE]", "F(a,b,c,d)", "A function of four variables a, b, c and d", "Maths", "Script")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Function", "F", "The function script", GH_ParamAccess.item, "Sin(a+b) + Cos(c-d)");
            // The inputs default to 0.0, so the component still solves when some variable inputs
            // are left unconnected.
            pManager.AddNumberParameter("Variable a", "a", "The first variable", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Variable b", "b", "The second variable", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Variable c", "c", "The third variable", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Variable d", "d", "The fourth variable", GH_ParamAccess.item, 0.0);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result R", "R", "Equation solution", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string expression = null;
            // The local names x, y, z and w hold inputs a, b, c and d respectively; the bindings
            // below map them back to a to d.
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            double w = double.NaN;
            if (!DA.GetData(0, ref expression)) { return; }
            if (!DA.GetData(1, ref x)) { return; }
            if (!DA.GetData(2, ref y)) { return; }
            if (!DA.GetData(3, ref z)) { return; }
            if (!DA.GetData(4, ref w)) { return; }

            // Any NaN input stops the solve without a message. The non-short-circuit | evaluates
            // every term, and the null check still comes before the Length test on the next line.
            if (double.IsNaN(x) | double.IsNaN(y) | double.IsNaN(z) | double.IsNaN(w) | expression == null) { return; }
            if (expression.Length == 0) { return; }

            Grasshopper.Kernel.Expressions.GH_ExpressionParser expPar = new Grasshopper.Kernel.Expressions.GH_ExpressionParser();
            try
            {
                // Inputs are bound by position: a from x, b from y, c from z and d from w.
                expPar.AddVariable("a", x);
                expPar.AddVariable("b", y);
                expPar.AddVariable("c", z);
                expPar.AddVariable("d", w);
                // With the default function and all four inputs at 0.0, this evaluates Sin(0+0) +
                // Cos(0-0).
                Grasshopper.Kernel.Expressions.GH_Variant result = expPar.Evaluate(expression);

                if (result.IsNumeric)
                {
                    DA.SetData(0, result._Double);
                }
                else
                {
                    // The message lists a to d in order. For a = 1, b = 2, c = 3, d = 4 it ends
                    // "(1,2,3,4)".
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation failed to return a number for: ({0},{1},{2},{3})", x, y, z, w));
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions report all four values plus the exception message, and the output
                // stays unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Equation generated an error for ({0},{1},{2},{3}): {4}", x, y, z, w, e.Message));
            }
            return;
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

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden keeps this component off the toolbar panels.
                return GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0F3A13D4-5BB7-499e-9B57-56BB6DCE93FD}"); }
        }
    }
}
