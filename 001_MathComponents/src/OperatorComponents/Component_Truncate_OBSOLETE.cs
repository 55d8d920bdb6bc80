/*
 * Drops a share of the lowest and highest values from a list of numbers. SolveInstance clamps the
 * factor to the range 0 to 1. It turns half of the factor into a count to remove from each end of
 * the sorted list, and it outputs what lies between.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;


namespace MathComponents.OperatorComponents
{
    public class Component_Truncate_OBSOLETE : GH_Component
    {
        public Component_Truncate_OBSOLETE()
            : base("Truncate", "Trunc", "Perform truncation of numerical extremes", "Scalar", "Util")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Input", "I", "Input values for mass addition", GH_ParamAccess.list);
            pManager.AddNumberParameter("Truncation factor", "t", "Truncation factor. Must be between 0.0 (no trucation) and 1.0 (full truncation)", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Result", "T", "Truncated set", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var values = new List<GH_Number>();
            GH_Number truncationFactor= null;
            if (!DA.GetDataList(0, values)) return;
            if (!DA.GetData(1, ref truncationFactor)) return;

            // An empty list ends the solve with no output.
            if (values.Count == 0) return;

            var data = new List<GH_Number>(values.Count);
            foreach (var value in values)
                data.Add(value);

            double factor = truncationFactor.Value;
            // Clamping makes -0.2 act as 0, which removes nothing, and 1.7 act as 1; a factor of 1
            // returns with no output.
            factor = Math.Max(factor, 0);
            factor = Math.Min(factor, 1);
            if (factor == 1) return;

            // Convert.ToInt32 rounds halves to the even neighbour. With 10 values, factor 0.3
            // gives 1.5, rounded to 2, so indices 2 through 7 are kept; factor 0.5 gives 2.5,
            // which also rounds to 2.
            var remove = Convert.ToInt32((factor * 0.5) * data.Count);

            // Sorting the copy puts the extremes at both ends, which the index range below relies
            // on.
            data.Sort();

            var truncatedData = new List<GH_Number>();

            for (int i = remove; i <= data.Count - 1 - remove; i++)
                truncatedData.Add(data[i]);

            DA.SetDataList(0, truncatedData);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps the component out of the toolbar panels.
                return GH_Exposure.hidden;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{A8DE2000-073D-412d-A0B2-3A4894BA71F8}"); }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.BoxPlot_24x24; }
        }
    }
}
