using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using SurfaceComponents;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Outputs the library's smooth meshing preset; it has no inputs, so it always yields the same
  /// settings.
  /// </summary>
  public class Component_MeshSettingsSmoothAndSlower : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_MeshSettingsSmoothAndSlower()
          : base("Settings (Quality)", "Smooth",
              "Represents 'Smooth & slower' mesh settings.",
              "Mesh", "Util")
        {
        }

 
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
          Param_MeshParameters param = new Param_MeshParameters();
          pManager.AddParameter(param, "Settings", "S", "Smooth mesh settings", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="iData">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess iData)
        {
            // A new wrapper is made on every solve so downstream changes to one output cannot
            // alter another.
            GH_MeshingParameters mp = new GH_MeshingParameters(MeshingParameters.Smooth);

            // Set Output Data
            iData.SetData(0, mp );

        }


        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents find this component by this identifier, so changing it breaks
            // loading of existing files.
            get { return new Guid("{1B0EE096-CC76-4847-8941-04A9E256DE76}"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        { get { return Resources.MeshSettingsSmooth_24x24; } }
    }
}
