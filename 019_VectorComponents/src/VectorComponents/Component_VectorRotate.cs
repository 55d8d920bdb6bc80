using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_VectorRotate : GH_Component
    {
        /// <summary>
        /// This caches the unit of the angle input for the current solve.
        /// </summary>
        private bool m_degrees;

        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_VectorRotate()
          : base("Rotate", "VRot", "Rotate a vector around an axis.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Vector to rotate", GH_ParamAccess.item);
            pManager.AddVectorParameter("Axis", "X", "Rotation axis", GH_ParamAccess.item);
            // The angle is taken in radians unless the parameter's degrees option is on.
            pManager.AddAngleParameter("Angle", "A", "Rotation angle (in radians)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Rotated vector", GH_ParamAccess.item);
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
            // The degrees setting is read only on the first iteration, so every data item in the
            // solve uses the same unit.
            if (DA.Iteration == 0)
                m_degrees = ((Param_Number)Params.Input[2]).UseDegrees;

            Vector3d vector = Vector3d.Unset;
            Vector3d axis = Vector3d.Unset;
            double angle = 0d;

            if (!DA.GetData(0, ref vector))
                return;

            if (!DA.GetData(1, ref axis))
                return;

            if (!DA.GetData(2, ref angle))
                return;

            if (!vector.IsValid)
                return;

            if (!axis.IsValid)
                return;

            if (!Rhino.RhinoMath.IsValidDouble(angle))
                return;

            // When the angle parameter is set to degrees, it is turned into radians, so 90 becomes
            // about 1.5708.
            if (m_degrees)
                angle = Rhino.RhinoMath.ToRadians(angle);

            // The rotation is about the axis through the origin; the return value that reports
            // failure, such as with a zero axis, is ignored.
            vector.Rotate(angle, axis);

            DA.SetData(0, vector);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorRotate_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{B6D7BA20-CF74-4191-A756-2216A36E30A7}"); }
        }
    }
}
