/*
 * Multiplies a list of numbers together and also returns the running product after each item.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace MathComponents.OperatorComponents
{
    public class Component_MassMultiplication : GH_Component
    {
        public Component_MassMultiplication() : base("Mass Multiplication", "MM", "Perform mass multiplication of a list of numbers", "Maths", "Operators") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Input", "I", "Input numbers for mass multiplication", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "R", "Result of mass multiplication", GH_ParamAccess.item);
            pManager.AddNumberParameter("Partial Results", "Pr", "List of partial results", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var values = new List<double>();
            if (!DA.GetDataList(0, values)) return;

            var partialResults = new List<GH_Number>();
            // Starting at 1, the identity for multiplication, makes the first partial equal the
            // first input; {2, 3, 4} gives partials {2, 6, 24} and result 24.
            var result = 1.0;

            // One partial is added per item in input order, so the partials list matches the input
            // in length. Once a 0 appears, every later partial is 0.
            for (int i = 0; i < values.Count; i++)
            {
                result *= values[i];
                partialResults.Add(new GH_Number(result));
            }

            DA.SetData(0, result);
            DA.SetDataList(1, partialResults);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary | GH_Exposure.obscure;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{921775F7-BF22-4cfc-A4DB-C415A56069C4}"); }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.MassMultiplication_24x24; }
        }
    }
}
