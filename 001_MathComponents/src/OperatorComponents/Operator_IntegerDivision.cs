/*
 * Divides one integer by another with C# integer division, as a standalone component with typed
 * integer inputs and output rather than the generic dispatch. A zero divisor raises an error and
 * leaves the output unset.
 */
using System;

using GH = Grasshopper;

using Grasshopper.Kernel;
using MathComponents.Helpers;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace MathComponents.OperatorComponents
{
    public class Operator_IntegerDivision : GH_Component, IGH_InitCodeAware
    {
        public Operator_IntegerDivision()
            : base("Integer Division", "A\\B", "Mathematical integer division", "Maths", "Operators") { }
        /// <summary>
        /// Init code goes to the divisor input B at index 1.
        /// </summary>
        public void SetInitCode(string code) { AssignInitCodeToInputParameter(1, code); }
		
        protected override System.Drawing.Bitmap Icon {
            get { return Properties.Resources.IntegerDivision_24x24; }
        }
        public override Guid ComponentGuid {
            get { return new Guid("{54DB2568-3441-4ae2-BCEF-92C4CC608E11}"); }
        }
        public override GH_Exposure Exposure {
            // Appears in the secondary section of the Operators panel and is marked obscure.
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        /// <summary>
        /// Integer parameters make Grasshopper convert incoming data to int before SolveInstance,
        /// so only whole numbers reach the division.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // item to divide is dividend; item to divide with is divisor
            pManager.AddIntegerParameter("A", "A", "Item to divide (dividend)", GH_ParamAccess.item);
            pManager.AddIntegerParameter("B", "B", "Item to divide with (divisor)", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Result", "R", "Result of integer division", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int A = 0, B = 0;
            if (!DA.GetData(0, ref A)) return;
            if (!DA.GetData(1, ref B)) return;

            // Checking for zero first avoids the exception C# integer division throws when
            // dividing by zero.
            if (B == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Division by zero");
            }
            else
            {
                // Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3.
                DA.SetData(0, A / B);
            }
        }
    }
}
