/*
 * Provides the shared machinery for two-input operator components. It registers one generic Result
 * output and reads the inputs at indices 0 and 1 as quick-cast values. Text inputs are first
 * evaluated as expressions, then the pair of value types selects one of the virtual per-type
 * hooks. Subclasses register the two inputs and override only the hooks for the combinations they
 * support. Each hook left as it is reports an error naming the component and returns null.
 * Integers and booleans share the integer path, and mixed numeric pairs are widened before a hook
 * is called.
 */
using System;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using MathComponents.ColourComponents;
using System.Windows.Forms;
using Grasshopper.Kernel.Expressions;

using Rhino.Geometry;

namespace MathComponents.OperatorComponents
{
    /// <summary>
    /// Base class for all operators. Handles InitCode.
    /// </summary>
    public abstract class AbstractGenericOperator : GH_Component, IGH_InitCodeAware
    {
        /// <summary>
        /// Places the component on the Maths tab under Operators, the default for operators built
        /// on this class.
        /// </summary>
        protected AbstractGenericOperator(string name, string abbreviation, string description)
            : base(name, abbreviation, description, "Maths", "Operators")
        { }
        /// <summary>
        /// Lets a subclass appear under another tab and panel while keeping the same dispatch
        /// logic.
        /// </summary>
        protected AbstractGenericOperator(string name, string abbreviation, string description, string category, string subcategory)
            : base(name, abbreviation, description, category, subcategory)
        { }

        /// <summary>
        /// Init code is written into the second input (index 1), the B operand, so every subclass
        /// must register at least two inputs for this to land on an existing parameter.
        /// </summary>
        public void SetInitCode(string code) { AssignInitCodeToInputParameter(1, code); }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // SolveInstance writes every result by the name "Result" rather than by index, so
            // renaming this output would stop results from being set.
            pManager.AddGenericParameter("Result", "R", "The result of the " + this.Name, GH_ParamAccess.item);
        }

        /// <summary>
        /// Runs once per pair of input items: fetch both, convert text, then pick the hook from the
        /// (A type, B type) pair and write its return value to Result.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_QuickCast qcA = null;
            IGH_QuickCast qcB = null;

            // If either input has no data, the iteration stops silently with no output and no
            // message.
            if (!DA.GetData(0, ref qcA)) return;
            if (!DA.GetData(1, ref qcB)) return;

            // Text is converted before the type switch so that, for example, an expression
            // evaluating to a point is handled as a point; when evaluation yields nothing usable,
            // an error is raised and nothing is computed.
            if (qcA.QC_Type == GH_QuickCastType.text) {
                qcA = StringToQC(qcA.QC_Text());
                if (qcA == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Text could not be evaluated as an expression");
                    return;
                }
            }

            // B gets the same conversion as A, independently, so either or both inputs may be
            // text.
            if (qcB.QC_Type == GH_QuickCastType.text) {
                qcB = StringToQC(qcB.QC_Text());
                if (qcB == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Text could not be evaluated as an expression");
                    return;
                }
            }


            // Outer switch on A's type, inner switch on B's type; each branch chooses which QC_
            // accessor converts each side, which is where widening happens.
            switch (qcA.QC_Type) {
                case GH_QuickCastType.@int:
                    switch (qcB.QC_Type) {
                        // Booleans are read through QC_Int, so int–bool and bool–bool pairs reach
                        // the same IntInt hook as two integers.
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", IntInt(qcA.QC_Int(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", IntInt(qcA.QC_Int(), qcB.QC_Int()));
                            break;
                        // An integer paired with a number widens both sides to double, e.g. A = 3,
                        // B = 2.5 becomes NumNum(3.0, 2.5).
                        case GH_QuickCastType.num:
                            DA.SetData("Result", NumNum((Double)qcA.QC_Num(), (Double)qcB.QC_Num()));
                            break;
                        // Any complex operand promotes the other side to complex as well, so
                        // CpxCpx always receives two complex values.
                        case GH_QuickCastType.complex:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.pt:
                            // The integer from QC_Int is implicitly widened to double to fit the
                            // NumPt signature; NumVec and NumCol below work the same way.
                            DA.SetData("Result", NumPt(qcA.QC_Int(), qcB.QC_Pt()));                            
                            break;
                        case GH_QuickCastType.vec:
                            DA.SetData("Result", NumVec(qcA.QC_Int(), qcB.QC_Vec()));
                            break;
                        case GH_QuickCastType.col:
                            DA.SetData("Result", NumCol(qcA.QC_Int(), qcB.QC_Col()));
                            break;
                    }
                    break;
                case GH_QuickCastType.@bool:
                    switch (qcB.QC_Type) {
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", IntInt(qcA.QC_Int(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", IntInt(qcA.QC_Int(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", NumNum((Double)qcA.QC_Num(), (Double)qcB.QC_Num()));
                            break;                            
                        case GH_QuickCastType.complex:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.pt:
                            DA.SetData("Result", NumPt(qcA.QC_Int(), qcB.QC_Pt()));                            
                            break;
                        case GH_QuickCastType.vec:
                            DA.SetData("Result", NumVec(qcA.QC_Int(), qcB.QC_Vec()));
                            break;
                        case GH_QuickCastType.col:
                            DA.SetData("Result", NumCol(qcA.QC_Int(), qcB.QC_Col()));
                            break;
                    }
                    break;
                case GH_QuickCastType.num:
                    switch (qcB.QC_Type) {
                        case GH_QuickCastType.@int:
                            // Here A is already a number and the integer or boolean B is widened
                            // to double by the NumNum parameter.
                            DA.SetData("Result", NumNum(qcA.QC_Num(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", NumNum(qcA.QC_Num(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", NumNum(qcA.QC_Num(), qcB.QC_Num()));
                            break;
                        case GH_QuickCastType.complex:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.pt:
                            DA.SetData("Result", NumPt(qcA.QC_Num(), qcB.QC_Pt()));
                            break;
                        case GH_QuickCastType.vec:
                            DA.SetData("Result", NumVec(qcA.QC_Num(), qcB.QC_Vec()));
                            break;
                        case GH_QuickCastType.col:
                            DA.SetData("Result", NumCol(qcA.QC_Num(), qcB.QC_Col()));
                            break;
                    }
                    break;
                // Complex with any numeric type goes to CpxCpx, whichever side the complex value
                // is on.
                case GH_QuickCastType.complex:
                    switch (qcB.QC_Type) {
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.complex:
                            DA.SetData("Result", CpxCpx(qcA.QC_Complex(), qcB.QC_Complex()));
                            break;
                        case GH_QuickCastType.pt:
                            // Complex paired with a point, vector or colour is rejected here
                            // without calling a hook, so no subclass override can make these pairs
                            // work.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Complex] and [Point]");
                            break;
                        case GH_QuickCastType.vec:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Complex] and [Vector]");
                            break;
                        case GH_QuickCastType.col:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Complex] and [Colour]");                            
                            break;
                    }
                    break;
                // For a point on the left, numbers go to PtNum, points to PtPt, vectors to PtVec;
                // complex and colour are rejected directly.
                case GH_QuickCastType.pt:
                    switch (qcB.QC_Type)                {
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", PtNum(qcA.QC_Pt(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", PtNum(qcA.QC_Pt(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", PtNum(qcA.QC_Pt(), qcB.QC_Num()));
                            break;
                        case GH_QuickCastType.complex:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Point] and [Complex]");
                            break;
                        case GH_QuickCastType.pt:
                            DA.SetData("Result", PtPt(qcA.QC_Pt(), qcB.QC_Pt()));
                            break;
                        case GH_QuickCastType.vec:
                            DA.SetData("Result", PtVec(qcA.QC_Pt(), qcB.QC_Vec()));
                            break;
                        case GH_QuickCastType.col:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Point] and [Colour]");
                            break;
                    }
                    break;
                // A vector on the left mirrors the point case, with VecPt and VecVec for geometric
                // right operands.
                case GH_QuickCastType.vec:
                    switch (qcB.QC_Type) {
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", VecNum(qcA.QC_Vec(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", VecNum(qcA.QC_Vec(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", VecNum(qcA.QC_Vec(), qcB.QC_Num()));
                            break;
                        case GH_QuickCastType.complex:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Vector] and [Complex]");
                            break;
                        case GH_QuickCastType.pt:
                            // VecPt and PtVec are separate hooks, so an operator that is not
                            // commutative can give vector-then-point a different meaning from
                            // point-then-vector.
                            DA.SetData("Result", VecPt(qcA.QC_Vec(), qcB.QC_Pt()));
                            break;
                        case GH_QuickCastType.vec:
                            DA.SetData("Result", VecVec(qcA.QC_Vec(), qcB.QC_Vec()));
                            break;
                        case GH_QuickCastType.col:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Vector] and [Colour]");
                            break;
                    }
                    break;
                // A colour on the left combines only with numbers (ColNum) or another colour
                // (ColCol); complex, point and vector are rejected.
                case GH_QuickCastType.col:
                    switch (qcB.QC_Type) {
                        case GH_QuickCastType.@int:
                            DA.SetData("Result", ColNum(qcA.QC_Col(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.@bool:
                            DA.SetData("Result", ColNum(qcA.QC_Col(), qcB.QC_Int()));
                            break;
                        case GH_QuickCastType.num:
                            DA.SetData("Result", ColNum(qcA.QC_Col(), qcB.QC_Num()));
                            break;
                        case GH_QuickCastType.complex:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Color] and [Complex]");
                            break;
                        case GH_QuickCastType.pt:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Color] and [Point]");
                            break;
                        case GH_QuickCastType.vec:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Name + " is not defined for [Color] and [Vector]");
                            break;
                        case GH_QuickCastType.col:
                            DA.SetData("Result", ColCol(qcA.QC_Col(), qcB.QC_Col()));
                            break;
                    }
                    // The switches have no default branch, so a type pair not listed in them
                    // leaves Result unset and adds no message.
                    break;
            }
        }

        /// <summary>Converts text to an appropriate quickcast type (probably to be expanded later on)</summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static IGH_QuickCast StringToQC(string s)
        {
            // Evaluates the text as a Grasshopper expression and wraps the result in the goo type
            // matching its variant type, or returns null when there is nothing usable.
            GH_ExpressionParser exp = new GH_ExpressionParser(false);
            // The text is rewritten by the syntax writer before evaluation, and the rewritten text
            // is what the parser evaluates.
            s = GH_ExpressionSyntaxWriter.RewriteAll(s);

            GH_Variant expression = exp.Evaluate(s);
            // A null return from this method is the caller's signal that the text could not be
            // evaluated.
            if (expression == null) return null;
            switch (expression.Type) {
                case GH_VariantType.@null:
                    // Empty
                    return null;

                case GH_VariantType.@bool:
                    return new GH_Boolean(expression._Bool);

                case GH_VariantType.@int:
                    return new GH_Integer(expression._Int);

                case GH_VariantType.@double:
                    return new GH_Number(expression._Double);

                case GH_VariantType.complex:
                    return new GH_ComplexNumber(expression._Complex);

                // An expression that evaluates to a string is evaluated again recursively, so text
                // whose value is itself an expression resolves to the final value.
                case GH_VariantType.@string:
                    return StringToQC(expression._String);

                case GH_VariantType.point:
                    return new GH_Point(expression._Point);

                case GH_VariantType.plane:
                    // A plane is reduced to its origin point; its orientation is discarded.
                    return new GH_Point(expression._Plane.Origin);

                // Any other variant type returns null, which the caller reports as text that could
                // not be evaluated.
                default:
                    return null;
            }
        }


        /// <summary>
        /// Default hooks: each one adds an error naming the component and the operand types and
        /// returns null. A subclass overrides only the pairs its operator defines.
        /// </summary>
        protected virtual object CpxCpx(Complex A, Complex B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Complex Numbers");
            return null;
        }
        protected virtual object NumNum(double A, double B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Numbers");
            return null;
        }
        protected virtual object IntInt(int A, int B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Integers");
            return null;
        }
        protected virtual object PtPt(Point3d A, Point3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Points");
            return null;
        }
        protected virtual object VecVec(Vector3d A, Vector3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Vectors");
            return null;
        }
        protected virtual object PtVec(Point3d A, Vector3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Point and a Vector");
            return null;
        }
        protected virtual object VecPt(Vector3d A, Point3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Vector and a Point");
            return null;
        }
        protected virtual object VecNum(Vector3d A, double B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Vector and a Number");
            return null;
        }
        protected virtual object NumVec(double A, Vector3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Number and a Vector");
            return null;
        }
        protected virtual object PtNum(Point3d A, double B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Point and a Number");
            return null;
        }
        protected virtual object NumPt(double A, Point3d B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Number and a Point");
            return null;
        }
        protected virtual object ColCol(System.Drawing.Color A, System.Drawing.Color B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for two Colours");
            return null;
        }
        protected virtual object ColNum(System.Drawing.Color A, double B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Colour and a Number");
            return null;
        }
        protected virtual object NumCol(double A, System.Drawing.Color B)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, this.Name + " isn't defined for a Number and a Colour");
            return null;
        }

        /// <summary>
        /// No inputs are registered here; subclasses must add A at index 0 and B at index 1 because
        /// SolveInstance reads exactly those indices.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) { }
    }
}
