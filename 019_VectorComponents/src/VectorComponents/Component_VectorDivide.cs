using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_VectorDivide : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_VectorDivide()
          : base("Divide", "VDiv", "Perform vector-scalar division.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Base vector", GH_ParamAccess.item);
            // This input has no default, so it must be connected for the component to solve.
            pManager.AddNumberParameter("Factor", "F", "Denominator", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Divided vector", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Vector length", GH_ParamAccess.item);
        }

        /// <summary>
        /// 
        /// 
        ///   This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        ///   The DA object can be used to retrieve data from input parameters and to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d vector = Vector3d.Unset;
            double factor = double.NaN;

            if (!DA.GetData(0, ref vector))
                return;

            if (!DA.GetData(1, ref factor))
                return;

            if (!vector.IsValid)
                return;

            // The finiteness check comes before the zero check, so NaN never reaches the
            // comparison.
            if (!Rhino.RhinoMath.IsValidDouble(factor))
                return;

            // Factors whose size is below 1e-12 count as zero, so an error is shown and nothing is
            // output instead of a huge or infinite vector.
            if (Math.Abs(factor) < 1e-12)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cannot divide by zero");
                return;
            }

            // Dividing is done as a multiply by the reciprocal, so (2,4,4) with factor 2 gives
            // (1,2,2) with length 3.
            var result = vector * (1.0 / factor);
            DA.SetData(0, result);
            DA.SetData(1, result.Length);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorDivide_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{310E1065-D03A-4858-BCD1-809D39C042AF}"); }
        }
    }
}
