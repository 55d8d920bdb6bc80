using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ComplexComponents
{
    /// <summary>
    /// Applies PerformOperation to one complex number per iteration; each subclass supplies the
    /// operation, its id and icon.
    /// </summary>
    public abstract class AbstractComplexFunction : GH_Component
    {
        /// <summary>
        /// Called once per iteration, only with a number that arrived and passed IsValid; the
        /// result goes to output 0.
        /// </summary>
        protected abstract Complex PerformOperation(Complex x);

        protected AbstractComplexFunction(string iName, string iAbbreviation, string iDescription, string sCategory, string sSubCategory)
            : base(iName, iAbbreviation, iDescription, sCategory, sSubCategory)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddComplexNumberParameter("Input", "x", "Input complex number", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddComplexNumberParameter("Output", "y", "Output complex number", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ComplexNumber iInput = null;
            // With no item or an invalid number the iteration returns before SetData, so output 0
            // gets nothing for it.
            if (!DA.GetData(0, ref iInput)) return;
            if (iInput.IsValid == false) return;

            DA.SetData(0, new GH_ComplexNumber(PerformOperation(iInput.Value)));
        }

        protected abstract override Bitmap Icon { get; }

        public abstract override Guid ComponentGuid { get; }
    }
}
