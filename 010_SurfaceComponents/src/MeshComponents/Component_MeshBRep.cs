using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino;

namespace SurfaceComponents.MeshComponents {
    /// <summary>
    /// Meshes a Brep face by face with the given settings and merges the pieces into one mesh
    /// output.
    /// </summary>
    public class Component_MeshBRep
      : GH_Component {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_MeshBRep()
          : base("Mesh Brep", "Mesh",
              "Create a mesh that approximates Brep geometry",
              "Mesh", "Util") {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
          pManager.AddBrepParameter("Brep", "B", "Brep geometry", GH_ParamAccess.item);

          Param_MeshParameters param = new Param_MeshParameters();
          // The default persistent value lets the component run when no settings are wired in.
          param.SetPersistentData(new GH_MeshingParameters());
          pManager.AddParameter(param, "Settings", "S", "Settings to be used by meshing algorithm", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
          pManager.AddMeshParameter("Mesh", "M", "Mesh approximation", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA) {
          Brep pa_Brep = null;
          GH_MeshingParameters pa_Settings = null;
          if (!DA.GetData(0, ref pa_Brep)) return;
          if (!DA.GetData(1, ref pa_Settings)) return;

          // An invalid Brep or invalid settings ends the solve without output or message.
          if (!pa_Brep.IsValid) return;
          if (!pa_Settings.IsValid) return;

          // Create individual meshes
          Mesh[] MeshFaces = Rhino.Geometry.Mesh.CreateFromBrep(pa_Brep, pa_Settings.Value);

          // Check that we have some mesh and return if none
          if (MeshFaces == null || MeshFaces.Length == 0) {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Meshing failed");
            return;
          }

          // Join meshes
          Mesh joined_mesh = new Mesh();

          // Appending copies each face mesh into one mesh; shared edge vertices are not welded
          // here.
          foreach (Mesh child_mesh in MeshFaces) {
            joined_mesh.Append(child_mesh);
          }

          // Output joined mesh
          DA.SetData(0, joined_mesh);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary), 
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure {
          get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid {
          get { return new Guid("{60E7DEFA-8B21-4ee1-99AA-A9223D6134FF}"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon {
          get { return Resources.MeshBrep_24x24; }
        }
    }
}
