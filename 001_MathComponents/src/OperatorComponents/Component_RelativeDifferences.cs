/*
 * Turns a list of integers, numbers, points or vectors into the differences between each item and
 * the one before it. SolveInstance checks every item's type, refusing nulls, unsupported types and
 * mixes of scalars with vectors. It then hands the whole list to one of three helpers that share
 * one pattern: a leading zero followed by current minus previous, so the output has as many items
 * as the input.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;


using MathComponents.Properties;
using Rhino.Geometry;

namespace MathComponents.OperatorComponents
{
    public class Component_RelativeDifferences : GH_Component
    {
        public Component_RelativeDifferences()
            : base("Relative Differences", "RelDif", "Compute relative differences for a list of data", "Maths", "Operators")
        {
        }

        protected override Bitmap Icon
        {
            get { return Resources.RelativeDifference_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{DD17D442-3776-40b3-AD5B-5E188B56BD4C}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Values", "V", "List of data to operate on (numbers or points or vectors allowed)", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Differenced", "D", "Differences between consecutive items", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_QuickCast> data = new List<IGH_QuickCast>();
            if (!DA.GetDataList(0, data)) return;

            // Flags start false and record which kinds were seen; more than one can end up true.
            bool allNumbers = false;
            bool allIntegers = false;
            bool allVectors = false;
            foreach (var item in data)
            {
                // A single null or unsupported item stops the solve with an error and no output.
                if (item == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Differences can only be computed for lists without empty elements");
                    return;
                }
                switch (item.QC_Type)
                {
                    case GH_QuickCastType.@bool:
                    case GH_QuickCastType.@int:
                        allIntegers = true;
                        break;
                    case GH_QuickCastType.num:
                        allNumbers = true;
                        break;
                    case GH_QuickCastType.pt:
                    case GH_QuickCastType.vec:
                        allVectors = true;
                        break;
                    default:
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Differences can only be computed for integers, numbers, points and vectors");
                        return;
                }
            }

            if ((allNumbers || allIntegers) && allVectors)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Differences can only be computed between data of the same basic type.");
                return;
            }

            List<IGH_Goo> result = null;
            // Numbers are checked before integers, so a list mixing integers and decimals is
            // differenced as numbers, with the integers read through QC_Num.
            if (allNumbers)
                result = ComputeNumbers(data);
            else if (allIntegers)
                result = ComputeIntegers(data);
            else if (allVectors)
                result = ComputeVectors(data);

            DA.SetDataList(0, result);
        }

        /// <summary>
        /// Each helper reads data[0] directly; a helper is only reached when some flag was set,
        /// which needs at least one item.
        /// </summary>
        private List<IGH_Goo> ComputeIntegers(List<IGH_QuickCast> data)
        {
            var result = new List<IGH_Goo>();
            // The leading 0 stands for the first item, which has nothing before it; {3, 7, 4}
            // gives {0, 4, -3}.
            result.Add(new GH_Integer(0));
            int previous = data[0].QC_Int();
            for (int i = 1; i < data.Count; i++)
            {
                int current = data[i].QC_Int();
                result.Add(new GH_Integer(current - previous));
                previous = current;
            }
            return result;
        }

        private List<IGH_Goo> ComputeNumbers(List<IGH_QuickCast> data)
        {
            var result = new List<IGH_Goo>();
            result.Add(new GH_Number(0.0));
            double previous = data[0].QC_Num();
            for (int i = 1; i < data.Count; i++)
            {
                double current = data[i].QC_Num();
                result.Add(new GH_Number(current - previous));
                previous = current;
            }
            return result;
        }

        /// <summary>
        /// Points are read as vectors, so consecutive points give the displacement from one to the
        /// next; points (1,0,0) and (4,2,0) give (0,0,0) and then (3,2,0).
        /// </summary>
        private List<IGH_Goo> ComputeVectors(List<IGH_QuickCast> data)
        {
            var result = new List<IGH_Goo>();
            result.Add(new GH_Vector(Vector3d.Zero));
            Vector3d previous = data[0].QC_Vec();
            for (int i = 1; i < data.Count; i++)
            {
                Vector3d current = data[i].QC_Vec();
                result.Add(new GH_Vector(current - previous));
                previous = current;
            }
            return result;
        }
    }
}
