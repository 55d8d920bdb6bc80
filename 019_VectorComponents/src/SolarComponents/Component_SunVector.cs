using System;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace VectorComponents.SolarComponents
{
    public class Component_SunVector : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_SunVector()
          : base("Solar Incidence", "Solar", "Gets the solar incidence vector for a certain time and place", "Vector", "Vector")
        {
        }

        protected override System.Drawing.Bitmap Icon => global::VectorComponents.Resources.SolarIncidence_24x24;

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Hidden keeps this block off the toolbar, although files that already hold it still
            // load it by its Guid.
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            // Saved files find this component by this Guid, so it must stay fixed.
            get { return new Guid("{59E1F848-38D4-4CBF-AD7F-40FFC52ACDF5}"); }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_LatLonLocation(), "Location", "L", "Location on Earth", GH_ParamAccess.item);
            pManager.AddTimeParameter("Time", "T", "Time and date for solar incidence computation", GH_ParamAccess.item);
            // Defaults to the world XY plane, so this input may be left unconnected; the plane's X
            // axis is taken as east and its Y axis as north.
            pManager.AddPlaneParameter("Orientation", "P", "Local plane (X=East, Y=North)", GH_ParamAccess.item, Plane.WorldXY);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "Solar incidence vector", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "E", "Angle between horizon and solar vector", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Horizon", "H", "True if sun is above the horizon", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour", "C", "Colour suggestion", GH_ParamAccess.item);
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
            GH_LonLatCoordinate location = null;
            DateTime time = new DateTime();
            Plane orientation = new Plane();

            // Reading stops at the first missing input, so the later inputs are not read on that
            // pass and no outputs are set.
            if (!DA.GetData(0, ref location))
            { return; }
            if (!DA.GetData(1, ref time))
            { return; }
            if (!DA.GetData(2, ref orientation))
            { return; }

            // Every input is read before this point, so a missing location, time or plane ends the
            // solve quietly, and only fully supplied inputs reach here and raise the error.
            throw new GhNotImplementedException();
        }
    }
}
