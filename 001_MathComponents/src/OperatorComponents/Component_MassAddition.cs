/*
 * Sums a list of mixed Grasshopper values and also returns the running total after each item. A
 * first pass turns text items into numbers, integers or vectors through the expression parser. The
 * same pass narrows four flags describing which sum type could hold every item. A second pass then
 * adds the items as the first flag still set, checked in the order integers, numbers, complex
 * numbers, vectors. Null items are skipped in both passes, so they add nothing and leave no
 * partial result.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

namespace MathComponents.OperatorComponents
{
    public class Component_MassAddition : GH_Component
    {
        public Component_MassAddition() : base("Mass Addition", "MA", "Perform mass addition of a list of items", "Maths", "Operators") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Input", "I", "Input values for mass addition (either numbers or vectors)", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Result of mass addition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Partial Results", "Pr", "List of partial results", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var values = new List<IGH_QuickCast>();
            if (!DA.GetDataList(0, values)) return;

            // Each flag starts true and is cleared by any item its type cannot hold, so a flag
            // still set after the loop means every non-null item can be read as that type.
            bool allIntegers = true;
            bool allNumbers = true;
            bool allVectors = true;
            bool allComplex = true;

            for (int i = 0; i < values.Count; i++)
            {
                if (values[i] == null) continue;
                
                //Attempt to cast
                if (values[i].QC_Type == GH_QuickCastType.text)
                {
                    var parser = new GH_ExpressionParser(false);
                    var result = parser.Evaluate(values[i].QC_Text());
                    switch (result.Type)
                    {
                        case GH_VariantType.@double:
                            values[i] = new GH_Number(result._Double);
                            break;
                        case GH_VariantType.@int:
                            values[i] = new GH_Integer(result._Int);
                            break;
                        case GH_VariantType.point:
                            values[i] = new GH_Vector(result._Vector);
                            break;
                    }
                }

                // Integers and booleans fit every scalar sum, plain numbers fit number and complex
                // sums, complex values fit only complex sums, and points and vectors fit only
                // vector sums. For {1, 2.5} the integer flag drops and the list is summed as
                // numbers.
                switch (values[i].QC_Type)
                {
                    case GH_QuickCastType.@bool:
                    case GH_QuickCastType.@int:
                        allVectors = false;
                        break;
                    case GH_QuickCastType.num:
                        allIntegers = false;
                        allVectors = false;
                        break;
                    case GH_QuickCastType.complex:
                        allIntegers = false;
                        allNumbers = false;
                        allVectors = false;
                        break;
                    case GH_QuickCastType.pt:
                    case GH_QuickCastType.vec:
                        allIntegers = false;
                        allNumbers = false;
                        allComplex = false;
                        break;
                    default:
                        allIntegers = false;
                        allNumbers = false;
                        allVectors = false;
                        allComplex = false;
                        break;
                }

                // Once every flag is cleared the error is added for this item and for each later
                // one, while the loop keeps converting the remaining text items.
                if (!allIntegers && !allNumbers && !allComplex && !allVectors)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mass addition requires lists of pure numbers or vectors");
                }
            }

            // Narrowest type wins, so a list of integers gives an integer sum even though it would
            // also fit the number and complex branches. If every item is null no flag was cleared,
            // and this branch outputs 0 with no partials.
            if (allIntegers)
            {
                var partials = new List<GH_Integer>();
                int sum = 0;
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] == null) continue;
                    sum += values[i].QC_Int();
                    partials.Add(new GH_Integer(sum));
                }
                DA.SetData(0, sum);
                DA.SetDataList(1, partials);
            }
            else if (allNumbers)
            {
                var partials = new List<GH_Number>();
                double sum = 0.0;
                for(int i=0; i<values.Count; i++)
                {
                    if (values[i] == null) continue;
                    sum += values[i].QC_Num();
                    // Partial k holds the sum of the first k non-null items, so {1, 2.5, 4} gives
                    // partials {1, 3.5, 7.5} and result 7.5.
                    partials.Add(new GH_Number(sum));
                }
                DA.SetData(0, sum);
                DA.SetDataList(1, partials);
            }
            else if (allComplex)
            {
                var partials = new List<GH_ComplexNumber>();
                Complex sum = Complex.Zero;
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] == null) continue;
                    sum += values[i].QC_Complex();
                    partials.Add(new GH_ComplexNumber(sum));
                }
                DA.SetData(0, sum);
                DA.SetDataList(1, partials);
            }
            else if (allVectors)
            {
                var partials = new List<GH_Vector>();
                var sum = new Rhino.Geometry.Vector3d(0.0, 0.0, 0.0);
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] == null) continue;
                    sum += values[i].QC_Vec();
                    partials.Add(new GH_Vector(sum));
                }
                DA.SetData(0, sum);
                DA.SetDataList(1, partials);
            }
            else
            {
                // No type fits every item, so only the partials output is assigned and the result
                // output receives no value.
                DA.SetDataList(1, null);
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{5B850221-B527-4bd6-8C62-E94168CD6EFA}"); }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.MassAddition_24x24; }
        }
    }
}
