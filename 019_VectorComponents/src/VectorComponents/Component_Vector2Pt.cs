using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_Vector2Pt : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_Vector2Pt()
          : base("Vector 2Pt", "Vec2Pt", "Create a vector between two points.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A", "Base point", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "B", "Tip point", GH_ParamAccess.item);
            // The Unitize input defaults to false, so it may stay unconnected and the raw
            // difference is output.
            pManager.AddBooleanParameter("Unitize", "U", "Unitize output", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Vector", GH_ParamAccess.item);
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
            Point3d a = Point3d.Unset;
            Point3d b = Point3d.Unset;
            bool unitize = false;

            if (!DA.GetData(0, ref a))
                return;

            if (!DA.GetData(1, ref b))
                return;

            if (!DA.GetData(2, ref unitize))
                return;

            // Both points must be valid, because subtracting an Unset point would give a
            // meaningless vector.
            if (!a.IsValid)
                return;

            if (!b.IsValid)
                return;

            // The vector points from A to B, so A = (1,1,0) and B = (4,5,0) give (3,4,0) with
            // length 5.
            Vector3d v = b - a;
            // When unitizing, the length output is 1 for any two distinct points; if A equals B,
            // the zero vector stays as it is.
            if (unitize)
                v.Unitize();

            DA.SetData(0, v);
            // The length is measured after the optional unitize, so it reports the length of the
            // vector that is actually output.
            DA.SetData(1, v.Length);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.Vector2Pt_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{934EDE4A-924A-4973-BB05-0DC4B36FAE75}"); }
        }
    }
}
